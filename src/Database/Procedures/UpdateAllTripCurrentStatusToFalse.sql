-- @TripId
-- Marks every status row of the trip inactive (before a new current status is added).
UPDATE [TripCurrentStatu] SET [IsAcive] = 0, [ModifyDate] = datetime('now', 'localtime') WHERE [TripId] = @TripId;
