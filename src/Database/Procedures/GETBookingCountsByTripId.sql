-- @tripId
-- The number of bookings of one trip that are not cancelled or deleted.
SELECT CAST(@tripId AS INTEGER) AS [Id], COUNT(*) AS [TotalBookings]
FROM [TripBooking] WHERE [TId] = CAST(@tripId AS INTEGER) AND COALESCE([IsCanclled], 0) = 0 AND COALESCE([IsDeleted], 0) = 0;
