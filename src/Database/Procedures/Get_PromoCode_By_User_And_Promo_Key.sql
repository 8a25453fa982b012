-- @UserId, @PromoKey
-- The user's promo with this Promo_Key while it is active, not deleted and not expired.
SELECT p.[Id], p.[UId], p.[PromoCode], p.[Promo_Key], p.[DiscountPercentage], p.[StartDate], p.[EndDate], p.[IsActive]
FROM [PromoTbl] p
WHERE p.[UId] = @UserId AND p.[Promo_Key] = @PromoKey
  AND p.[IsActive] = 1 AND COALESCE(p.[IsDeleted], 0) = 0 AND p.[EndDate] >= datetime('now', 'localtime');
