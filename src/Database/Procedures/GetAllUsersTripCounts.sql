-- @UserId
-- One row: the operator's trips in all and per current status, with their bookings and views.
SELECT COUNT(*) AS [TotalTrips],
    COALESCE(SUM([TripStatusId] = 4), 0) AS [TotalHoldTrips], COALESCE(SUM([TripStatusId] = 3), 0) AS [TotalScheduledTrips],
    COALESCE(SUM([TripStatusId] = 2), 0) AS [TotalInprogressTrips], COALESCE(SUM([TripStatusId] = 5), 0) AS [TotalCanceldTrips],
    COALESCE(SUM([TripStatusId] = 1), 0) AS [TotalCompleteTrips],
    COALESCE(SUM([TotalBookings]), 0) AS [TotalBookings], COALESCE(SUM([TotalViews]), 0) AS [TotalTripViews]
FROM [TripDetail] WHERE [UId] = @UserId AND [IsDelete] = 0;
