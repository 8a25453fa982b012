-- @UserId, @PageNumber = 1, @RowOfPage = 10
-- One page of the operator's past trips (status Complete or Cancel), latest first, with the paging values on every row.
WITH past AS (
    SELECT * FROM [TripDetail]
    WHERE [UId] = @UserId AND [IsDelete] = 0
      AND [TripStatusId] IN (1, 5)
)
SELECT past.*, @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM past) AS [TotalPage]
FROM past
ORDER BY past.[EndDateTime] DESC, past.[Id] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
