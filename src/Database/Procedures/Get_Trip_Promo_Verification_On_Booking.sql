-- @PromoCode, @TripId = 0
-- The active, not deleted, not expired promo with this code of the trip's operator (its start date is left to the caller).
SELECT p.[Id], p.[UId], p.[PromoCode], p.[Promo_Key], p.[DiscountPercentage], p.[StartDate], p.[EndDate], p.[IsActive]
FROM [PromoTbl] p
JOIN [Trip] t ON t.[UId] = p.[UId]
WHERE t.[Id] = @TripId AND p.[PromoCode] = @PromoCode
  AND p.[IsActive] = 1 AND COALESCE(p.[IsDeleted], 0) = 0 AND p.[EndDate] >= datetime('now', 'localtime')
ORDER BY p.[Id] DESC
LIMIT 1;
