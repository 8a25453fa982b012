-- @UserId, @PageNumber = 1, @RowOfPage = 10
-- One page of the user's promo codes (not deleted, active or not), newest first, with the paging values on every row.
WITH promos AS (
    SELECT p.[Id], p.[UId], p.[PromoCode], p.[Promo_Key], p.[DiscountPercentage], p.[StartDate], p.[EndDate], p.[IsActive], p.[CreatedDate]
    FROM [PromoTbl] p
    WHERE p.[UId] = @UserId AND COALESCE(p.[IsDeleted], 0) = 0
)
SELECT promos.[Id], promos.[UId], promos.[PromoCode], promos.[Promo_Key], promos.[DiscountPercentage], promos.[StartDate], promos.[EndDate], promos.[IsActive],
       @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM promos) AS [TotalPage]
FROM promos
ORDER BY promos.[CreatedDate] DESC, promos.[Id] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
