-- @PageNumber = 1, @RowOfPage = 10
-- One page of the active scheduled trips, most viewed first (then most booked, biggest discount), with paging totals.
SELECT *, [TotalViews] AS [TotalNumberOfViews], COALESCE([DiscountPercentage], 0) AS [DiscountPercentageValue], @RowOfPage AS [PageSize], @PageNumber AS [PageNo], (COUNT(*) OVER () + @RowOfPage - 1) / @RowOfPage AS [TotalPage]
FROM [TripDetail]
WHERE [TripStatusId] = 3 AND [IsActive] = 1 AND [IsDelete] = 0
ORDER BY [TotalViews] DESC, [TotalBookings] DESC, COALESCE([DiscountPercentage], 0) DESC, [StartDateTime], [Id]
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
