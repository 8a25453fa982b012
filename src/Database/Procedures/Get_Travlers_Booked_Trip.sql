-- @TrevlerId, @PageNumber = 1, @RowOfPage = 10
-- One page of the traveller's live bookings (not cancelled) of scheduled trips, soonest first, with the paging values on every row.
WITH bookings AS (
    SELECT b.[Id] AS [BookingId], t.[Id] AS [TripId], t.[Title] AS [TripTitle], t.[TripOperator] AS [OperatorName],
           t.[StartDateTime], t.[TripStatus], b.[NoPersons], b.[TotalPrice], b.[PaymentStatus], b.[CreatedDate] AS [BookedDate]
    FROM [TripBooking] b
    JOIN [TripDetail] t ON t.[Id] = b.[TId]
    WHERE b.[UId] = @TrevlerId AND COALESCE(b.[IsCanclled], 0) = 0 AND COALESCE(b.[IsDeleted], 0) = 0
      AND t.[TripStatusId] = 3 AND t.[IsDelete] = 0
)
SELECT bookings.*, @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM bookings) AS [TotalPage]
FROM bookings
ORDER BY bookings.[StartDateTime], bookings.[BookingId]
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
