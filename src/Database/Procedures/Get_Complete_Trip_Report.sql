-- @TripId
-- One trip's report: its bookings (not cancelled or deleted), views, average stars of its active reviews, title, duration and price.
SELECT d.[TotalBookings] AS [NumberOfBookings], d.[TotalViews] AS [NumberOfViews],
    COALESCE((SELECT CAST(AVG(r.[Stars]) AS INTEGER) FROM [TripReview] r WHERE r.[TId] = d.[Id] AND r.[isActive] = 1), 0) AS [Ratings],
    d.[Title], d.[Duration], d.[Amount] AS [PerPersonCost]
FROM [TripDetail] d
WHERE d.[Id] = @TripId;
