-- @optId, @TripStatusId = 3
-- The operator's active trips whose current status is @TripStatusId (0: any status), soonest first.
SELECT * FROM [TripDetail]
WHERE [UId] = CAST(@optId AS INTEGER) AND [IsActive] = 1 AND [IsDelete] = 0
    AND (@TripStatusId = 0 OR [TripStatusId] = @TripStatusId)
ORDER BY [StartDateTime], [Id];
