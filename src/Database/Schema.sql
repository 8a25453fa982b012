-- The schema of the SelriRixEntities database: one table per entity class, columns as its properties.
-- Written in SQLite's SQL for the stand-in; types follow the SQL Server ones (BIT, DATETIME, FLOAT).

CREATE TABLE [Role] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE
);

CREATE TABLE [User] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FullName] NVARCHAR COLLATE NOCASE,
    [Password] NVARCHAR COLLATE NOCASE,
    [Gender] NVARCHAR COLLATE NOCASE,
    [IsActive] BIT,
    [IsDeleted] BIT,
    [Email] NVARCHAR COLLATE NOCASE,
    [RoleId] INT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [ModifyBy] BIGINT,
    [Remarks] NVARCHAR COLLATE NOCASE,
    [ProfileImagePath] NVARCHAR COLLATE NOCASE,
    [ContactNumber] NVARCHAR COLLATE NOCASE,
    [PhoneNumber] NVARCHAR COLLATE NOCASE,
    [DateOfBirth] DATETIME,
    [FirebaseToken] NVARCHAR COLLATE NOCASE,
    [IsVarified] BIT,
    [IsProfileCompleted] BIT,
    [OPT] INT,
    [ResetPasswordRequestDate] DATETIME,
    [IsUserTypeVarified] BIT,
    [isDeactivated] BIT,
    [Country] INT,
    [City] INT,
    [CountryCode] INT,
    FOREIGN KEY ([RoleId]) REFERENCES [Role] ([Id])
);

CREATE TABLE [Country] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE,
    [Flag] NVARCHAR COLLATE NOCASE,
    [CountryCode] NVARCHAR COLLATE NOCASE,
    [DailingCode] INT,
    [IsActive] BIT,
    [IsDeleted] BIT
);

CREATE TABLE [Province] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE,
    [CountryId] INT,
    [IsDeleted] BIT,
    FOREIGN KEY ([CountryId]) REFERENCES [Country] ([Id])
);

CREATE TABLE [City] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE,
    [ProvincesId] INT,
    [IsDeleted] BIT,
    FOREIGN KEY ([ProvincesId]) REFERENCES [Province] ([Id])
);

CREATE TABLE [Address] (
    [Id] BIGINT PRIMARY KEY,
    [ResidentialAddress] NVARCHAR COLLATE NOCASE,
    [PermentAddress] NVARCHAR COLLATE NOCASE,
    [CityId] INT,
    FOREIGN KEY ([Id]) REFERENCES [User] ([Id]),
    FOREIGN KEY ([CityId]) REFERENCES [City] ([Id])
);

CREATE TABLE [OperatorPackage] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE,
    [IsActive] BIT,
    [LimitaionTrips] INT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [ModifyById] BIGINT,
    [Is_Discount] BIT,
    [Discount] INT,
    [Price] INT,
    [Details] NVARCHAR COLLATE NOCASE,
    [Is_Delete] BIT
);

CREATE TABLE [AssingedPackage] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UId] BIGINT,
    [PackageId] BIGINT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [CreatedBy] BIGINT,
    [IsActive] BIT,
    [Remarks] NVARCHAR COLLATE NOCASE,
    [IsDeleted] BIT,
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id]),
    FOREIGN KEY ([PackageId]) REFERENCES [OperatorPackage] ([Id])
);

CREATE TABLE [BoostPackagesPromo] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [PromoCode] NVARCHAR COLLATE NOCASE,
    [Discount] INT,
    [StartDate] DATETIME,
    [EndDate] DATETIME,
    [IsActive] BIT,
    [Is_Delete] BIT,
    [CreatedDate] DATETIME,
    [CreatedBy] BIGINT,
    [ModifyDate] DATETIME,
    [ModifyBy] BIGINT
);

CREATE TABLE [BoostPackage] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [NoTrips] INT,
    [Price] FLOAT,
    [Discount] INT,
    [Is_Promo] BIT,
    [PromoId] BIGINT,
    [Title] NVARCHAR COLLATE NOCASE,
    [IsActive] BIT,
    [IsDeleted] BIT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [ModifyBy] BIGINT,
    FOREIGN KEY ([PromoId]) REFERENCES [BoostPackagesPromo] ([Id])
);

CREATE TABLE [BoostPackageSubscription] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [BoostPackageId] BIGINT,
    [UId] BIGINT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [RemningBoostTrips] INT,
    [IS_Payment] BIT,
    [IS_Active] BIT,
    [IS_Delted] BIT,
    [ModifyById] BIGINT,
    [TotalAmmount] FLOAT,
    [CurrentAmmount] FLOAT,
    [IS_Discount] BIT,
    [IS_Promo] BIT,
    FOREIGN KEY ([BoostPackageId]) REFERENCES [BoostPackage] ([Id]),
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);

CREATE TABLE [CancellationOption] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE,
    [PercentageToApply] INT,
    [DurationBeforeTripStart] INT,
    [Charges] DECIMAL(18,2),
    [Description] NVARCHAR COLLATE NOCASE,
    [IsActive] BIT,
    [IsDeleted] BIT,
    [CreatedDate] DATETIME,
    [ModifiedDate] DATETIME
);

CREATE TABLE [Complaint] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Subject] NVARCHAR COLLATE NOCASE,
    [ComplaintDetails] NVARCHAR COLLATE NOCASE,
    [IsActive] BIT,
    [IsResolved] BIT,
    [CreatedDate] DATETIME,
    [UId] BIGINT,
    [ModifyById] BIGINT,
    [ModifyDate] DATETIME,
    [IsDeleted] BIT,
    [IsVisited] BIT,
    [ResolvedBy] BIGINT,
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);

CREATE TABLE [Contacttype] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT
);

CREATE TABLE [ContactNumber] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ContactNumber1] NVARCHAR COLLATE NOCASE,
    [TypeId] INT,
    [UId] BIGINT,
    FOREIGN KEY ([TypeId]) REFERENCES [Contacttype] ([Id]),
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);

CREATE TABLE [VisitPlace] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Place] NVARCHAR COLLATE NOCASE,
    [CityId] INT,
    [img_path] NVARCHAR COLLATE NOCASE,
    [IsDeleted] BIT,
    FOREIGN KEY ([CityId]) REFERENCES [City] ([Id])
);

CREATE TABLE [CustomTripRequest] (
    [ReferenceId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Title] NVARCHAR COLLATE NOCASE,
    [FromCountry] INT,
    [FromPlace] INT,
    [ToCountry] INT,
    [ToPlace] INT,
    [StartDate] DATETIME,
    [EndDate] DATETIME,
    [Duration] INT,
    [NumberOfGuest] INT,
    [MinBudget] FLOAT,
    [MaxBudget] FLOAT,
    [PreferLanguage] NVARCHAR COLLATE NOCASE,
    [TripType] NVARCHAR COLLATE NOCASE,
    [AccomodationType] NVARCHAR COLLATE NOCASE,
    [TransportType] NVARCHAR COLLATE NOCASE,
    [Activities] NVARCHAR COLLATE NOCASE,
    [Note] NVARCHAR COLLATE NOCASE,
    [IsBroadCast] BIT,
    [CreatedBy] BIGINT,
    [OperatorId] BIGINT,
    [ReqStatus] NVARCHAR COLLATE NOCASE,
    [Name] NVARCHAR COLLATE NOCASE,
    [Phone] NVARCHAR COLLATE NOCASE,
    [EmergencyPhone] NVARCHAR COLLATE NOCASE,
    [Email] NVARCHAR COLLATE NOCASE,
    [CreatedAt] DATETIME,
    [UpdatedAt] DATETIME,
    [IsDeleted] BIT,
    FOREIGN KEY ([FromCountry]) REFERENCES [Country] ([Id]),
    FOREIGN KEY ([ToCountry]) REFERENCES [Country] ([Id]),
    FOREIGN KEY ([FromPlace]) REFERENCES [VisitPlace] ([Id]),
    FOREIGN KEY ([ToPlace]) REFERENCES [VisitPlace] ([Id]),
    FOREIGN KEY ([CreatedBy]) REFERENCES [User] ([Id]),
    FOREIGN KEY ([OperatorId]) REFERENCES [User] ([Id])
);

CREATE TABLE [CustomTripOfferParticipend] (
    [ParticipentId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OperatorId] BIGINT,
    [ReqId] BIGINT,
    [CreatedAt] DATETIME,
    [Status] NVARCHAR COLLATE NOCASE,
    FOREIGN KEY ([OperatorId]) REFERENCES [User] ([Id]),
    FOREIGN KEY ([ReqId]) REFERENCES [CustomTripRequest] ([ReferenceId])
);

CREATE TABLE [CustomTripOffer] (
    [OfferId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [CreatedAt] DATETIME,
    [ParticipentId] BIGINT,
    [Note] NVARCHAR COLLATE NOCASE,
    [OfferPrice] FLOAT,
    [TravellerStatus] NVARCHAR COLLATE NOCASE,
    [OperatorStatus] NVARCHAR COLLATE NOCASE,
    [TravellerComments] NVARCHAR COLLATE NOCASE,
    FOREIGN KEY ([ParticipentId]) REFERENCES [CustomTripOfferParticipend] ([ParticipentId])
);

CREATE TABLE [CustomTripOfferAttachment] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OfferId] BIGINT,
    [FileType] NVARCHAR COLLATE NOCASE,
    [MimeType] NVARCHAR COLLATE NOCASE,
    [FilePath] NVARCHAR COLLATE NOCASE,
    [CreatedAt] DATETIME,
    [IsDeleted] BIT,
    FOREIGN KEY ([OfferId]) REFERENCES [CustomTripOffer] ([OfferId])
);

CREATE TABLE [CustomTripOrder] (
    [OrderId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ReqId] BIGINT,
    [ParticipentId] BIGINT,
    [AcceptedOfferId] BIGINT,
    [AcceptedAmount] FLOAT,
    [OrderStatus] NVARCHAR COLLATE NOCASE,
    [PaymentStatus] NVARCHAR COLLATE NOCASE,
    [PaymentRef] NVARCHAR COLLATE NOCASE,
    [TransectionId] NVARCHAR COLLATE NOCASE,
    [CreatedAt] DATETIME,
    [UpdatedAt] DATETIME,
    [OrderBy] BIGINT,
    [OrderTo] BIGINT,
    FOREIGN KEY ([ReqId]) REFERENCES [CustomTripRequest] ([ReferenceId]),
    FOREIGN KEY ([ParticipentId]) REFERENCES [CustomTripOfferParticipend] ([ParticipentId]),
    FOREIGN KEY ([AcceptedOfferId]) REFERENCES [CustomTripOffer] ([OfferId]),
    FOREIGN KEY ([OrderBy]) REFERENCES [User] ([Id]),
    FOREIGN KEY ([OrderTo]) REFERENCES [User] ([Id])
);

CREATE TABLE [CustomTripReqAttachment] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ReqId] BIGINT,
    [FileType] NVARCHAR COLLATE NOCASE,
    [MimeType] NVARCHAR COLLATE NOCASE,
    [FilePath] NVARCHAR COLLATE NOCASE,
    [CreatedAt] DATETIME,
    [IsDeleted] BIT,
    FOREIGN KEY ([ReqId]) REFERENCES [CustomTripRequest] ([ReferenceId])
);

CREATE TABLE [CustomTripReview] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Reviews] NVARCHAR COLLATE NOCASE,
    [Stars] INT,
    [CreatedDate] DATETIME,
    [UId] BIGINT,
    [OperatorId] BIGINT,
    [TId] BIGINT,
    [Status] BIT,
    [IsActive] BIT,
    [Comment] NVARCHAR COLLATE NOCASE,
    [IsAdminReviewd] BIT,
    FOREIGN KEY ([TId]) REFERENCES [CustomTripRequest] ([ReferenceId]),
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id]),
    FOREIGN KEY ([OperatorId]) REFERENCES [User] ([Id])
);

CREATE TABLE [Trip] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Title] NVARCHAR COLLATE NOCASE,
    [Details] NVARCHAR COLLATE NOCASE,
    [FromVistId] INT,
    [ToVistId] INT,
    [StartDateTime] DATETIME,
    [EndDateTime] DATETIME,
    [Duration] NVARCHAR COLLATE NOCASE,
    [Amount] FLOAT,
    [UId] BIGINT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [IsActive] BIT,
    [IsDelete] BIT,
    [ModifyById] BIGINT,
    [ActiveBy] BIGINT,
    [FeaturesImage] NVARCHAR COLLATE NOCASE,
    [NO_MORE_BOOKING] BIT,
    [PROMO_ID] BIGINT,
    [IS_PROMO_ACTIVE] BIT,
    [DiscountPercentage] FLOAT,
    [Is_Boost] BIT,
    [CategoriesId] INT,
    [FromCountry] INT,
    [ToCountry] INT,
    [CancellationPolicy] NVARCHAR COLLATE NOCASE,
    [DocumentsRequired] NVARCHAR COLLATE NOCASE,
    [AgeRestrictions] NVARCHAR COLLATE NOCASE,
    [PetsAllowed] BIT,
    [SmokingAllowed] BIT,
    [PartiesAllowed] BIT,
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);

CREATE TABLE [Iternaryplan] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TripId] BIGINT,
    [DyaNumber] NVARCHAR COLLATE NOCASE,
    FOREIGN KEY ([TripId]) REFERENCES [Trip] ([Id])
);

CREATE TABLE [DayPlan] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TaskDetails] NVARCHAR COLLATE NOCASE,
    [DyId] BIGINT,
    FOREIGN KEY ([DyId]) REFERENCES [Iternaryplan] ([Id])
);

CREATE TABLE [ExternalLogin] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UId] BIGINT,
    [Provider] NVARCHAR COLLATE NOCASE,
    [Token] NVARCHAR COLLATE NOCASE,
    [ProviderId] NVARCHAR COLLATE NOCASE,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME
);

CREATE TABLE [Facilty] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TripId] BIGINT,
    [Accommodation] NVARCHAR COLLATE NOCASE,
    [Transportation] NVARCHAR COLLATE NOCASE,
    [FacalitiesList] NVARCHAR COLLATE NOCASE,
    [HaveTransport] BIT,
    [HaveAccomodation] BIT,
    [HaveMeals] BIT,
    [HaveFirstAid] BIT,
    [Icon_Accomodation] NVARCHAR COLLATE NOCASE,
    [Icon_Meals] NVARCHAR COLLATE NOCASE,
    [Icon_FirstAid] NVARCHAR COLLATE NOCASE,
    [Icon_Transport] NVARCHAR COLLATE NOCASE,
    FOREIGN KEY ([TripId]) REFERENCES [Trip] ([Id])
);

CREATE TABLE [FavtTrip] (
    [favt_id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [user_id] BIGINT,
    [trip_id] BIGINT,
    [is_delete] BIT,
    FOREIGN KEY ([user_id]) REFERENCES [User] ([Id]),
    FOREIGN KEY ([trip_id]) REFERENCES [Trip] ([Id])
);

CREATE TABLE [ImageLibarary] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ImagePath] NVARCHAR COLLATE NOCASE,
    [MimeType] NVARCHAR COLLATE NOCASE,
    [Name] NVARCHAR COLLATE NOCASE,
    [Size] INT
);

CREATE TABLE [LicenceNo] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [LicenceNo1] NVARCHAR COLLATE NOCASE,
    [UId] BIGINT,
    [Status] BIT,
    [FileUrl] NVARCHAR COLLATE NOCASE,
    [CreatrdDate] DATETIME,
    [ModifyDate] DATETIME,
    [ValidBy] BIGINT,
    [ModifyBy] BIGINT,
    [Remakrs] NVARCHAR COLLATE NOCASE,
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);

CREATE TABLE [NotifiationType] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE
);

CREATE TABLE [NotificationHistory] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UId] BIGINT,
    [Title] NVARCHAR COLLATE NOCASE,
    [Body] NVARCHAR COLLATE NOCASE,
    [CreatedDate] DATETIME
);

CREATE TABLE [NotificationTrayTbl] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Title] NVARCHAR COLLATE NOCASE,
    [NotificationMessage] NVARCHAR COLLATE NOCASE,
    [NotificationTitle] NVARCHAR COLLATE NOCASE
);

CREATE TABLE [OperatorInfo] (
    [Id] BIGINT PRIMARY KEY,
    [BuisnessName] NVARCHAR COLLATE NOCASE,
    FOREIGN KEY ([Id]) REFERENCES [User] ([Id])
);

CREATE TABLE [PackagesRule] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [RulsContent] NVARCHAR COLLATE NOCASE,
    [IsActive] BIT,
    [PackageId] BIGINT,
    [ModifyDate] DATETIME,
    FOREIGN KEY ([PackageId]) REFERENCES [OperatorPackage] ([Id])
);

CREATE TABLE [PromoTbl] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UId] BIGINT,
    [PromoCode] NVARCHAR COLLATE NOCASE,
    [Promo_Key] NVARCHAR COLLATE NOCASE,
    [DiscountPercentage] FLOAT,
    [StartDate] DATETIME,
    [EndDate] DATETIME,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [IsActive] BIT,
    [IsDeleted] BIT,
    [ModifyId] BIGINT,
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);

CREATE TABLE [SocailType] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE
);

CREATE TABLE [SubscriptionPackage] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UId] BIGINT,
    [OId] BIGINT,
    [IsActive] BIT,
    [IS_Payment] BIT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id]),
    FOREIGN KEY ([OId]) REFERENCES [OperatorPackage] ([Id])
);

CREATE TABLE [TripBooking] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TId] BIGINT,
    [UId] BIGINT,
    [NoPersons] INT,
    [TotalPrice] FLOAT,
    [Is_PromoApplyed] BIT,
    [IsCanclled] BIT,
    [IsActive] BIT,
    [IsDeleted] BIT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [ModifyById] BIGINT,
    [PaymentStatus] NVARCHAR COLLATE NOCASE,
    [Name] NVARCHAR COLLATE NOCASE,
    [PhoneNumber] NVARCHAR COLLATE NOCASE,
    [Email] NVARCHAR COLLATE NOCASE,
    [EmergencyContact] NVARCHAR COLLATE NOCASE,
    [IsBookForMySelf] BIT,
    [Childrens] INT,
    [SelectedCancelOption] INT,
    FOREIGN KEY ([TId]) REFERENCES [Trip] ([Id]),
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id]),
    FOREIGN KEY ([SelectedCancelOption]) REFERENCES [CancellationOption] ([Id])
);

CREATE TABLE [TripCategory] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE,
    [IS_Delted] BIT
);

CREATE TABLE [TripComment] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TId] BIGINT,
    [UId] BIGINT,
    [Comments] NVARCHAR COLLATE NOCASE,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [IsDeleted] BIT,
    [IsSpam] BIT,
    [ReviewComments] NVARCHAR COLLATE NOCASE,
    [IsAdminReviwed] BIT,
    FOREIGN KEY ([TId]) REFERENCES [Trip] ([Id]),
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);

CREATE TABLE [TripCommentsReply] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Comments] NVARCHAR COLLATE NOCASE,
    [CreatedDate] DATETIME,
    [IsDeleted] BIT,
    [CommentId] BIGINT,
    [UId] BIGINT,
    [ModifyDate] DATETIME,
    FOREIGN KEY ([CommentId]) REFERENCES [TripComment] ([Id])
);

CREATE TABLE [TripStatu] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE
);

CREATE TABLE [TripCurrentStatu] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TripStatusId] INT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [IsAcive] BIT,
    [TripId] BIGINT,
    FOREIGN KEY ([TripId]) REFERENCES [Trip] ([Id]),
    FOREIGN KEY ([TripStatusId]) REFERENCES [TripStatu] ([Id])
);

CREATE TABLE [TripDefult] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UId] BIGINT,
    [TripString] NVARCHAR COLLATE NOCASE,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [IS_FacilitiesDone] BIT,
    [IS_ItnaryPlaneDone] BIT,
    [IS_TripImagesDone] BIT
);

CREATE TABLE [TripImage] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TripId] BIGINT,
    [ImageUrl] NVARCHAR COLLATE NOCASE,
    [IsActive] BIT,
    [CreatedDate] DATETIME,
    [ModifyDate] DATETIME,
    [MofifyBy] BIGINT,
    FOREIGN KEY ([TripId]) REFERENCES [Trip] ([Id])
);

CREATE TABLE [TripReview] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TId] BIGINT,
    [UId] BIGINT,
    [OperatorId] BIGINT,
    [Reviews] NVARCHAR COLLATE NOCASE,
    [Stars] INT,
    [Status] BIT,
    [Comment] NVARCHAR COLLATE NOCASE,
    [CreatedDate] DATETIME,
    [isActive] BIT,
    [IsAdminReviewd] BIT,
    FOREIGN KEY ([TId]) REFERENCES [Trip] ([Id]),
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);

CREATE TABLE [TripView] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TId] BIGINT,
    [CreatedDate] DATETIME,
    [UId] BIGINT,
    FOREIGN KEY ([TId]) REFERENCES [Trip] ([Id]),
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);

CREATE TABLE [UserType] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Name] NVARCHAR COLLATE NOCASE
);

CREATE TABLE [UsersSocialLink] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TypeId] INT,
    [Url] NVARCHAR COLLATE NOCASE,
    [UId] BIGINT,
    FOREIGN KEY ([TypeId]) REFERENCES [SocailType] ([Id]),
    FOREIGN KEY ([UId]) REFERENCES [User] ([Id])
);
-- The lookup rows the code refers to by id or by title.
INSERT INTO [Role] ([Id], [Name]) VALUES (1, 'Admin'), (3, 'Operator'), (4, 'Traveller');
INSERT INTO [TripStatu] ([Id], [Name]) VALUES (1, 'Complete'), (2, 'In Progress'), (3, 'Schedule'), (4, 'Hold'), (5, 'Cancel');
INSERT INTO [SocailType] ([Id], [Name]) VALUES (1, 'Facebook'), (2, 'Instagram'), (3, 'Twitter'), (4, 'LinkedIn'), (5, 'YouTube');
INSERT INTO [OperatorPackage] ([Id], [Name], [IsActive], [LimitaionTrips], [CreatedDate], [ModifyDate], [ModifyById], [Is_Discount], [Discount], [Price], [Details], [Is_Delete])
VALUES (1, 'Basic', 1, 5, '2020-01-01 00:00:00', '2020-01-01 00:00:00', 1, 0, 0, 0, 'Default package of every operator', 0);
INSERT INTO [NotificationTrayTbl] ([Title], [NotificationMessage], [NotificationTitle]) VALUES
    ('BookTripNotification', 'You have a new booking of your trip', 'Trip Booking'),
    ('TripCancelled', 'A trip you booked has been cancelled by its operator', 'Trip Cancelled');

-- TripDetail (view; the trip procedures select from it): one row per trip with its current status
-- and display names, under the names of TripBasicInfo, plus its activity flags and counts.
CREATE VIEW [TripDetail] AS
SELECT t.[Id], t.[Title], t.[Details], t.[FromVistId], t.[ToVistId], t.[StartDateTime], t.[EndDateTime], t.[Duration],
    t.[Amount], t.[UId], t.[CreatedDate], t.[ModifyDate], t.[FeaturesImage], t.[FromCountry], t.[ToCountry],
    fc.[Name] AS [FromCountryName], tc.[Name] AS [ToCountryName], fci.[Name] AS [FromPlaceName], tci.[Name] AS [ToPlaceName],
    t.[CancellationPolicy], t.[DocumentsRequired], t.[AgeRestrictions], t.[PetsAllowed], t.[SmokingAllowed], t.[PartiesAllowed],
    u.[FullName] AS [TripOperator], lic.[LicenceNo1] AS [OperatorLicNumer], lic.[Status] AS [OperatorLicActive],
    oi.[BuisnessName] AS [TripBuisnessName], st.[Name] AS [TripStatus], cs.[TripStatusId],
    COALESCE(t.[NO_MORE_BOOKING], 0) AS [NO_MORE_BOOKING], t.[PROMO_ID] AS [PromoId],
    COALESCE(t.[IS_PROMO_ACTIVE], 0) AS [Is_Promo], CASE WHEN t.[IS_PROMO_ACTIVE] = 1 THEN p.[Promo_Key] END AS [PromoCode],
    t.[DiscountPercentage], COALESCE(t.[Is_Boost], 0) AS [IsBoost], t.[CategoriesId], cat.[Name] AS [CategoriesName],
    COALESCE(t.[IsActive], 0) AS [IsActive], COALESCE(t.[IsDelete], 0) AS [IsDelete],
    (SELECT COUNT(*) FROM [TripView] v WHERE v.[TId] = t.[Id]) AS [TotalViews],
    (SELECT COUNT(*) FROM [TripBooking] b WHERE b.[TId] = t.[Id] AND COALESCE(b.[IsCanclled], 0) = 0 AND COALESCE(b.[IsDeleted], 0) = 0) AS [TotalBookings]
FROM [Trip] t
LEFT JOIN [TripCurrentStatu] cs ON cs.[Id] = (SELECT MAX(s.[Id]) FROM [TripCurrentStatu] s WHERE s.[TripId] = t.[Id] AND s.[IsAcive] = 1)
LEFT JOIN [TripStatu] st ON st.[Id] = cs.[TripStatusId]
LEFT JOIN [User] u ON u.[Id] = t.[UId]
LEFT JOIN [OperatorInfo] oi ON oi.[Id] = t.[UId]
LEFT JOIN [LicenceNo] lic ON lic.[Id] = (SELECT MAX(l.[Id]) FROM [LicenceNo] l WHERE l.[UId] = t.[UId])
LEFT JOIN [Country] fc ON fc.[Id] = t.[FromCountry]
LEFT JOIN [Country] tc ON tc.[Id] = t.[ToCountry]
LEFT JOIN [VisitPlace] fv ON fv.[Id] = t.[FromVistId]
LEFT JOIN [City] fci ON fci.[Id] = fv.[CityId]
LEFT JOIN [VisitPlace] tv ON tv.[Id] = t.[ToVistId]
LEFT JOIN [City] tci ON tci.[Id] = tv.[CityId]
LEFT JOIN [PromoTbl] p ON p.[Id] = t.[PROMO_ID]
LEFT JOIN [TripCategory] cat ON cat.[Id] = t.[CategoriesId];
