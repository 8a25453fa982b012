-- @UserId, @PageNumber = 1, @RowOfPage = 1000000
-- One page of the operator's current trips (status Schedule, In Progress or Hold), soonest first, with paging totals.
SELECT *, @RowOfPage AS [PageSize], @PageNumber AS [PageNo], (COUNT(*) OVER () + @RowOfPage - 1) / @RowOfPage AS [TotalPage]
FROM [TripDetail]
WHERE [UId] = @UserId AND [IsDelete] = 0 AND [TripStatusId] IN (2, 3, 4)
ORDER BY [StartDateTime], [Id]
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
