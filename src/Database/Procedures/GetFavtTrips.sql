-- @TrevlerId, @PageNumber = 1, @RowOfPage = 10
-- One page of the traveller's favourite trips (not removed; active trips only), last added first, with paging totals.
SELECT d.*, @RowOfPage AS [PageSize], @PageNumber AS [PageNo], (COUNT(*) OVER () + @RowOfPage - 1) / @RowOfPage AS [TotalPage]
FROM [FavtTrip] f JOIN [TripDetail] d ON d.[Id] = f.[trip_id]
WHERE f.[user_id] = @TrevlerId AND COALESCE(f.[is_delete], 0) = 0 AND d.[IsActive] = 1 AND d.[IsDelete] = 0
ORDER BY f.[favt_id] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
