-- @FromId, @ToId, @CatId, @Title, @Type = ''
-- The active scheduled trips from @FromId to @ToId in category @CatId (0: any) whose title contains @Title;
-- @Type 'boost' keeps the boosted ones, 'offers' those with a discount or a valid promo (the one the trip carries:
-- active, not deleted, not expired); soonest first.
SELECT * FROM [TripDetail]
WHERE (@FromId = 0 OR [FromVistId] = @FromId) AND (@ToId = 0 OR [ToVistId] = @ToId) AND (@CatId = 0 OR [CategoriesId] = @CatId)
    AND (COALESCE(@Title, '') = '' OR instr(lower([Title]), lower(@Title)) > 0)
    AND (COALESCE(@Type, '') <> 'boost' OR [IsBoost] = 1)
    AND (COALESCE(@Type, '') <> 'offers' OR COALESCE([DiscountPercentage], 0) > 0 OR ([Is_Promo] = 1 AND EXISTS (SELECT 1 FROM [PromoTbl] p
        WHERE p.[Id] = [TripDetail].[PromoId] AND p.[IsActive] = 1 AND COALESCE(p.[IsDeleted], 0) = 0 AND p.[EndDate] >= datetime('now', 'localtime'))))
    AND [TripStatusId] = 3 AND [IsActive] = 1 AND [IsDelete] = 0
ORDER BY [StartDateTime], [Id];
