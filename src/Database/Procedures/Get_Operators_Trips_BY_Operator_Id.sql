-- @OperatorId, @StatusId
-- The operator's trips (not deleted) whose current status is @StatusId (0: any status), soonest first.
SELECT [Id], [Title], [UId], [StartDateTime], [EndDateTime], [Amount], [FeaturesImage], [TripStatusId], [TripStatus]
FROM [TripDetail]
WHERE [UId] = @OperatorId AND (@StatusId = 0 OR [TripStatusId] = @StatusId) AND [IsDelete] = 0
ORDER BY [StartDateTime], [Id];
