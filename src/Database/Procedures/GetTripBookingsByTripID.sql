-- @TripId
-- Every booking of the trip (cancelled ones flagged), oldest first, with the booker's name, phone and e-mail.
SELECT b.[Id], b.[UId], COALESCE(b.[Name], u.[FullName]) AS [Name], COALESCE(b.[PhoneNumber], u.[PhoneNumber]) AS [PhoneNumber],
       COALESCE(b.[Email], u.[Email]) AS [Email], b.[NoPersons], b.[TotalPrice], b.[PaymentStatus],
       COALESCE(b.[IsCanclled], 0) AS [IsCanclled], b.[CreatedDate]
FROM [TripBooking] b
LEFT JOIN [User] u ON u.[Id] = b.[UId]
WHERE b.[TId] = @TripId AND COALESCE(b.[IsDeleted], 0) = 0
ORDER BY b.[CreatedDate], b.[Id];
