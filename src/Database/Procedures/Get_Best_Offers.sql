-- @PageNumber = 1, @RowOfPage = 10
-- One page of the active scheduled trips with a discount or an active, unexpired promo, biggest discount first, with paging totals.
WITH offers AS (
    SELECT d.*, COALESCE(d.[DiscountPercentage], 0) AS [DiscountPercentageValue],
        COALESCE(d.[Is_Promo] = 1 AND p.[EndDate] > datetime('now', 'localtime'), 0) AS [PromoActive],
        COALESCE(d.[DiscountPercentage], 0) + CASE WHEN d.[Is_Promo] = 1 AND p.[EndDate] > datetime('now', 'localtime') THEN COALESCE(p.[DiscountPercentage], 0) ELSE 0 END AS [CombinedDiscountValue]
    FROM [TripDetail] d LEFT JOIN [PromoTbl] p ON p.[Id] = d.[PromoId]
    WHERE d.[TripStatusId] = 3 AND d.[IsActive] = 1 AND d.[IsDelete] = 0)
SELECT *, (DiscountPercentageValue > 0 OR PromoActive) AS [HasDiscountOrPromo], @RowOfPage AS [PageSize], @PageNumber AS [PageNo], (COUNT(*) OVER () + @RowOfPage - 1) / @RowOfPage AS [TotalPage]
FROM offers WHERE [DiscountPercentageValue] > 0 OR [PromoActive]
ORDER BY [CombinedDiscountValue] DESC, [StartDateTime], [Id]
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
