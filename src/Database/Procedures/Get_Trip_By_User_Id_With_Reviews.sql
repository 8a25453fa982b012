-- @UserId
-- The operator's trips that have active reviews, best average stars first.
SELECT d.* FROM [TripDetail] d
JOIN (SELECT [TId], AVG([Stars]) AS [Stars], COUNT(*) AS [Reviews] FROM [TripReview] WHERE [isActive] = 1 GROUP BY [TId]) r ON r.[TId] = d.[Id]
WHERE d.[UId] = @UserId AND d.[IsDelete] = 0
ORDER BY r.[Stars] DESC, r.[Reviews] DESC, d.[Id];
