-- @TripId
-- The active reviews of one trip, newest first, with the traveller's name.
SELECT r.[Id], r.[TId], r.[UId], u.[FullName] AS [TravlerName], r.[Reviews], r.[Stars], r.[Comment], COALESCE(r.[Status], 0) AS [Status], r.[CreatedDate]
FROM [TripReview] r LEFT JOIN [User] u ON u.[Id] = r.[UId]
WHERE r.[TId] = @TripId AND r.[isActive] = 1
ORDER BY r.[CreatedDate] DESC, r.[Id] DESC;
