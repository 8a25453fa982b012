-- @OperatorId
-- The active reviews of all the operator's trips, newest first, with trip title and traveller.
SELECT r.[Id], r.[TId], t.[Title] AS [TripTitle], r.[UId], u.[FullName] AS [TravlerName], u.[ProfileImagePath] AS [TravlerProfileImageUrl],
    r.[Reviews], r.[Stars] AS [TripStar], r.[CreatedDate]
FROM [TripReview] r
JOIN [Trip] t ON t.[Id] = r.[TId]
LEFT JOIN [User] u ON u.[Id] = r.[UId]
WHERE t.[UId] = @OperatorId AND r.[isActive] = 1
ORDER BY r.[CreatedDate] DESC, r.[Id] DESC;
