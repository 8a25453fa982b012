-- @placeId, @PageNumber = 1, @RowOfPage = 10
-- One page of the active scheduled trips to a visit place, soonest first, with paging totals.
SELECT *, @RowOfPage AS [PageSize], @PageNumber AS [PageNo], (COUNT(*) OVER () + @RowOfPage - 1) / @RowOfPage AS [TotalPage]
FROM [TripDetail]
WHERE [ToVistId] = CAST(@placeId AS INTEGER) AND [TripStatusId] = 3 AND [IsActive] = 1 AND [IsDelete] = 0
ORDER BY [StartDateTime], [Id]
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
