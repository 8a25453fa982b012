-- @OperatorId
-- The number of the operator's trips (not deleted), in the column TotalReviews that the caller reads.
SELECT COUNT(*) AS [TotalReviews] FROM [Trip] WHERE [UId] = @OperatorId AND COALESCE([IsDelete], 0) = 0;
