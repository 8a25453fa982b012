-- @FromId, @ToId, @StartDate, @MaxAmount, @MinAmount, @Title
-- The active scheduled trips from @FromId to @ToId (0: any place) starting on or after @StartDate, priced within
-- @MinAmount..@MaxAmount (0: no upper bound), whose title contains @Title; soonest first.
SELECT * FROM [TripDetail]
WHERE (@FromId = 0 OR [FromVistId] = @FromId) AND (@ToId = 0 OR [ToVistId] = @ToId)
    AND date([StartDateTime]) >= date(@StartDate) AND [Amount] >= @MinAmount AND (@MaxAmount <= 0 OR [Amount] <= @MaxAmount)
    AND (COALESCE(@Title, '') = '' OR instr(lower([Title]), lower(@Title)) > 0)
    AND [TripStatusId] = 3 AND [IsActive] = 1 AND [IsDelete] = 0
ORDER BY [StartDateTime], [Id];
