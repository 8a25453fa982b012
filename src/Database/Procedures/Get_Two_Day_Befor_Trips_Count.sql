--
-- One row per traveller with a live booking of an active, scheduled trip that starts in two days.
SELECT DISTINCT u.[Id] AS [UserId], u.[FirebaseToken], t.[Title]
FROM [TripBooking] b
JOIN [Trip] t ON t.[Id] = b.[TId]
JOIN [TripCurrentStatu] s ON s.[TripId] = t.[Id] AND s.[IsAcive] = 1
JOIN [User] u ON u.[Id] = b.[UId]
WHERE s.[TripStatusId] = 3 AND t.[IsActive] = 1 AND COALESCE(t.[IsDelete], 0) = 0
  AND COALESCE(b.[IsCanclled], 0) = 0 AND COALESCE(b.[IsDeleted], 0) = 0
  AND date(t.[StartDateTime]) = date('now', 'localtime', '+2 days');
