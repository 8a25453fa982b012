-- @optId
-- The operator's trips with their posting dates and booking counts.
SELECT [Id], [CreatedDate], [TotalBookings] FROM [TripDetail]
WHERE [UId] = CAST(@optId AS INTEGER) AND [IsDelete] = 0
ORDER BY [CreatedDate], [Id];
