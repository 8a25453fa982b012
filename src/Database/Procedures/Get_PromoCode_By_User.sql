-- @UserId, @PageNumber = 1, @RowOfPage = 10
-- One page of the user's promo codes (not deleted, active or not), newest first, with the paging values on every row.
WITH f AS (
    SELECT p.[Id], p.[UId], p.[PromoCode], p.[Promo_Key], p.[DiscountPercentage], p.[StartDate], p.[EndDate], p.[IsActive], p.[CreatedDate]
    FROM [PromoTbl] p
    WHERE p.[UId] = @UserId AND COALESCE(p.[IsDeleted], 0) = 0
)
SELECT f.[Id], f.[UId], f.[PromoCode], f.[Promo_Key], f.[DiscountPercentage], f.[StartDate], f.[EndDate], f.[IsActive],
       @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM f) AS [TotalPage]
FROM f
ORDER BY f.[CreatedDate] DESC, f.[Id] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
