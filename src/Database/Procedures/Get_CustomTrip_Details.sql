-- @ReferenceId
-- One custom-trip request, then its attachments, participants, their offers, the offers' attachments,
-- its order (newest first) and its reviews: seven result sets, in the order the service reads them.
SELECT [ReferenceId], [Title], [FromCountry], [FromPlace], [ToCountry], [ToPlace], [StartDate], [EndDate],
       [Duration], [NumberOfGuest], [MinBudget], [MaxBudget], [PreferLanguage], [TripType], [AccomodationType],
       [TransportType], [Activities], [Note], COALESCE([IsBroadCast], 0) AS [IsBroadCast], [CreatedBy], [OperatorId],
       [ReqStatus], [Name], [Phone], [EmergencyPhone], [Email], [CreatedAt], [UpdatedAt], [IsDeleted]
FROM [CustomTripRequest] WHERE [ReferenceId] = @ReferenceId;

SELECT [Id], [ReqId], [FileType], [MimeType], [FilePath], [CreatedAt], [IsDeleted]
FROM [CustomTripReqAttachment] WHERE [ReqId] = @ReferenceId ORDER BY [Id];

SELECT [ParticipentId], [OperatorId], [ReqId], [CreatedAt], [Status]
FROM [CustomTripOfferParticipend] WHERE [ReqId] = @ReferenceId ORDER BY [ParticipentId];

SELECT o.[OfferId], o.[CreatedAt], o.[ParticipentId], o.[Note], o.[OfferPrice], o.[TravellerStatus],
       o.[OperatorStatus], o.[TravellerComments]
FROM [CustomTripOffer] o JOIN [CustomTripOfferParticipend] p ON p.[ParticipentId] = o.[ParticipentId]
WHERE p.[ReqId] = @ReferenceId ORDER BY o.[CreatedAt], o.[OfferId];

SELECT a.[Id], a.[OfferId], a.[FileType], a.[MimeType], a.[FilePath], a.[CreatedAt], a.[IsDeleted]
FROM [CustomTripOfferAttachment] a JOIN [CustomTripOffer] o ON o.[OfferId] = a.[OfferId]
JOIN [CustomTripOfferParticipend] p ON p.[ParticipentId] = o.[ParticipentId]
WHERE p.[ReqId] = @ReferenceId ORDER BY a.[Id];

SELECT [OrderId], [ReqId], [ParticipentId], [AcceptedOfferId], [AcceptedAmount], [OrderStatus], [PaymentStatus],
       [PaymentRef], [TransectionId], [CreatedAt], [UpdatedAt], [OrderBy], [OrderTo]
FROM [CustomTripOrder] WHERE [ReqId] = @ReferenceId ORDER BY [CreatedAt] DESC, [OrderId] DESC;

SELECT [Id], [Reviews], COALESCE([Stars], 0) AS [Stars], [CreatedDate], [UId], [OperatorId], [TId], [Status],
       [IsActive], [Comment], COALESCE([IsAdminReviewd], 0) AS [IsAdminReviewd]
FROM [CustomTripReview] WHERE [TId] = @ReferenceId ORDER BY [CreatedDate] DESC, [Id] DESC;
