-- @UserId, @PageNumber = 1, @RowOfPage = 10
-- One page of the operator's past trips (status Complete or Cancel), latest first, with the paging values on every row.
WITH f AS (
    SELECT * FROM [TripDetail]
    WHERE [UId] = @UserId AND [IsDelete] = 0
      AND [TripStatusId] IN (1, 5)
)
SELECT f.*, @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM f) AS [TotalPage]
FROM f
ORDER BY f.[EndDateTime] DESC, f.[Id] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
