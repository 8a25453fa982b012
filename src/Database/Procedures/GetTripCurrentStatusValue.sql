-- @TripId
-- The trip's start date and current status.
SELECT [Id] AS [TripId], [StartDateTime], [TripStatusId], [TripStatus] FROM [TripDetail] WHERE [Id] = @TripId;
