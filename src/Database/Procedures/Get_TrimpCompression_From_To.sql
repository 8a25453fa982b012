-- @FromId, @ToId
-- The active scheduled trips from @FromId to @ToId, side by side for comparison, cheapest first.
SELECT [Id], [Title], [FromVistId] AS [FromId], [ToVistId] AS [ToId], [FromPlaceName], [ToPlaceName], [StartDateTime], [Duration], [Amount], [FeaturesImage]
FROM [TripDetail]
WHERE [FromVistId] = @FromId AND [ToVistId] = @ToId AND [TripStatusId] = 3 AND [IsActive] = 1 AND [IsDelete] = 0
ORDER BY [Amount], [StartDateTime], [Id];
