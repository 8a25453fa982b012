-- @ToId, @FromId
-- Other active scheduled trips to the same place (@ToId) from another place than @FromId, soonest first.
SELECT [Id], [Title], [FeaturesImage] FROM [TripDetail]
WHERE [ToVistId] = @ToId AND [FromVistId] <> @FromId AND [TripStatusId] = 3 AND [IsActive] = 1 AND [IsDelete] = 0
ORDER BY [StartDateTime], [Id];
