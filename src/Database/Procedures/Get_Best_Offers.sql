-- @PageNumber = 1, @RowOfPage = 10
-- One page of the active scheduled trips with a discount or a valid promo (the one the trip carries: active, not deleted, not expired), biggest discount first, with paging totals.
WITH offers AS (
    SELECT d.*, COALESCE(d.[DiscountPercentage], 0) AS [DiscountPercentageValue], p.[Id] IS NOT NULL AS [PromoActive],
        COALESCE(d.[DiscountPercentage], 0) + COALESCE(p.[DiscountPercentage], 0) AS [CombinedDiscountValue]
    FROM [TripDetail] d LEFT JOIN [PromoTbl] p ON p.[Id] = d.[PromoId] AND d.[Is_Promo] = 1
        AND p.[IsActive] = 1 AND COALESCE(p.[IsDeleted], 0) = 0 AND p.[EndDate] >= datetime('now', 'localtime')
    WHERE d.[TripStatusId] = 3 AND d.[IsActive] = 1 AND d.[IsDelete] = 0)
SELECT *, (DiscountPercentageValue > 0 OR PromoActive) AS [HasDiscountOrPromo], @RowOfPage AS [PageSize], @PageNumber AS [PageNo], (COUNT(*) OVER () + @RowOfPage - 1) / @RowOfPage AS [TotalPage]
FROM offers WHERE [DiscountPercentageValue] > 0 OR [PromoActive]
ORDER BY [CombinedDiscountValue] DESC, [StartDateTime], [Id]
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
