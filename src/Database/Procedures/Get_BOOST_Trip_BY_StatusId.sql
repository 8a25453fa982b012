-- @StatusId
-- The active boosted trips whose current status is @StatusId, soonest first.
SELECT * FROM [TripDetail]
WHERE [IsBoost] = 1 AND [TripStatusId] = @StatusId AND [IsActive] = 1 AND [IsDelete] = 0
ORDER BY [StartDateTime], [Id];
