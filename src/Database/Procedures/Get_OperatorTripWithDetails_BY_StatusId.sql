-- @StatusId, @UserId, @PageNumber = 1, @RowOfPage = 10
-- One page of the operator's trips whose current status is @StatusId, soonest first, with paging totals.
SELECT *, @RowOfPage AS [PageSize], @PageNumber AS [PageNo], (COUNT(*) OVER () + @RowOfPage - 1) / @RowOfPage AS [TotalPage]
FROM [TripDetail]
WHERE [UId] = @UserId AND [TripStatusId] = @StatusId AND [IsDelete] = 0
ORDER BY [StartDateTime], [Id]
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
