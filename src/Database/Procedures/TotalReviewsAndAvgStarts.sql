-- @OperatorId
-- One row: the number of active reviews of the operator's trips and their average stars (whole number, 0 when none).
SELECT COUNT(*) AS [TotalReviews], COALESCE(CAST(AVG(r.[Stars]) AS INTEGER), 0) AS [AvgStars]
FROM [TripReview] r
JOIN [Trip] t ON t.[Id] = r.[TId]
WHERE t.[UId] = @OperatorId AND r.[isActive] = 1;
