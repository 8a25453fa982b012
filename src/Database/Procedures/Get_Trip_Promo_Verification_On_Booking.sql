-- @PromoCode, @TripId = 0
-- The promo that the trip carries while its promo is on, by the key the trip shows: active, not deleted, not expired (its start date is left to the caller).
SELECT p.[Id], p.[UId], p.[PromoCode], p.[Promo_Key], p.[DiscountPercentage], p.[StartDate], p.[EndDate], p.[IsActive]
FROM [Trip] t
JOIN [PromoTbl] p ON p.[Id] = t.[PROMO_ID]
WHERE t.[Id] = @TripId AND t.[IS_PROMO_ACTIVE] = 1 AND p.[Promo_Key] = @PromoCode
  AND p.[IsActive] = 1 AND COALESCE(p.[IsDeleted], 0) = 0 AND p.[EndDate] >= datetime('now', 'localtime');
