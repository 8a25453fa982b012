--
-- Admin dashboard totals: users (not deleted, admins left out), trips (not deleted), complaints (not deleted),
-- trips whose current status is Schedule (3) or Complete (1), and bookings not cancelled or deleted.
SELECT
    (SELECT COUNT(*) FROM [User] WHERE COALESCE([IsDeleted], 0) = 0 AND COALESCE([RoleId], 0) <> 1) AS [TotalRegistredUser],
    (SELECT COUNT(*) FROM [Trip] WHERE COALESCE([IsDelete], 0) = 0) AS [TotalTrips],
    (SELECT COUNT(*) FROM [Complaint] WHERE COALESCE([IsDeleted], 0) = 0) AS [TotalComplaint],
    (SELECT COUNT(*) FROM [Trip] t JOIN [TripCurrentStatu] s ON s.[TripId] = t.[Id] AND s.[IsAcive] = 1
     WHERE s.[TripStatusId] = 3 AND COALESCE(t.[IsDelete], 0) = 0) AS [TotalScheduledTrips],
    (SELECT COUNT(*) FROM [Trip] t JOIN [TripCurrentStatu] s ON s.[TripId] = t.[Id] AND s.[IsAcive] = 1
     WHERE s.[TripStatusId] = 1 AND COALESCE(t.[IsDelete], 0) = 0) AS [TotalCompleteTrips],
    (SELECT COUNT(*) FROM [TripBooking] WHERE COALESCE([IsCanclled], 0) = 0 AND COALESCE([IsDeleted], 0) = 0) AS [TotalBookedTrips];
