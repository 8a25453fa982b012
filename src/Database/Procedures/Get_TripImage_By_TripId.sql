-- @TripId
-- The trip's active images.
SELECT [Id], [ImageUrl], [TripId] FROM [TripImage] WHERE [TripId] = @TripId AND [IsActive] = 1 ORDER BY [Id];
