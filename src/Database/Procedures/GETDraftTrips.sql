-- @OptId
-- The operator's draft trips, last changed first.
SELECT [Id], [UId], [TripString], COALESCE([IS_FacilitiesDone], 0) AS [IS_FacilitiesDone], COALESCE([IS_ItnaryPlaneDone], 0) AS [IS_ItnaryPlaneDone],
    COALESCE([IS_TripImagesDone], 0) AS [IS_TripImagesDone], [CreatedDate], [ModifyDate]
FROM [TripDefult] WHERE [UId] = CAST(@OptId AS INTEGER)
ORDER BY [ModifyDate] DESC, [Id] DESC;
