-- @UserId
-- All the operator's trips in every status, with the current status name, last posted first.
SELECT * FROM [TripDetail] WHERE [UId] = @UserId AND [IsDelete] = 0
ORDER BY [CreatedDate] DESC, [Id] DESC;
