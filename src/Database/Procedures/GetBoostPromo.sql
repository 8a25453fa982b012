-- @BoostId, @PromoCode
-- The active boost package with its current promo of this code (active, not deleted, in its dates); Price is after the package's own discount.
SELECT bp.[Id] AS [BoostPackageId], bp.[Title], pr.[PromoCode], pr.[Discount],
       bp.[Price] - bp.[Price] * COALESCE(bp.[Discount], 0) / 100.0 AS [Price]
FROM [BoostPackage] bp
JOIN [BoostPackagesPromo] pr ON pr.[Id] = bp.[PromoId]
WHERE bp.[Id] = @BoostId AND bp.[IsActive] = 1 AND COALESCE(bp.[IsDeleted], 0) = 0 AND bp.[Is_Promo] = 1
  AND pr.[PromoCode] = @PromoCode AND pr.[IsActive] = 1 AND COALESCE(pr.[Is_Delete], 0) = 0
  AND pr.[StartDate] <= datetime('now', 'localtime') AND pr.[EndDate] >= datetime('now', 'localtime');
