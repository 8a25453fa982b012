-- @StatusId, @PageNumber = 1, @RowOfPage = 10
-- One page of the active trips whose current status is @StatusId, soonest first, with paging totals.
SELECT *, @RowOfPage AS [PageSize], @PageNumber AS [PageNo], (COUNT(*) OVER () + @RowOfPage - 1) / @RowOfPage AS [TotalPage]
FROM [TripDetail]
WHERE [TripStatusId] = @StatusId AND [IsActive] = 1 AND [IsDelete] = 0
ORDER BY [StartDateTime], [Id]
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
