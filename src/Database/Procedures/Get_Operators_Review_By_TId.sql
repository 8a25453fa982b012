-- @OperatorId, @TripId
-- The active reviews of one trip of the operator, newest first, with trip title and traveller.
SELECT r.[Id], r.[TId], t.[Title] AS [TripTitle], r.[UId], u.[FullName] AS [TravlerName], u.[ProfileImagePath] AS [TravlerProfileImageUrl],
    r.[Reviews], r.[Stars] AS [TripStar], r.[CreatedDate]
FROM [TripReview] r
JOIN [Trip] t ON t.[Id] = r.[TId]
LEFT JOIN [User] u ON u.[Id] = r.[UId]
WHERE t.[UId] = @OperatorId AND r.[TId] = @TripId AND r.[isActive] = 1
ORDER BY r.[CreatedDate] DESC, r.[Id] DESC;
