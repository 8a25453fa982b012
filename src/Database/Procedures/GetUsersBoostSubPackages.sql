-- @Status
-- Boost-package subscriptions (not deleted) whose payment status is @Status, with package and user, newest first.
SELECT bs.[Id] AS [SubscriptionId], bs.[BoostPackageId] AS [PackageID], bp.[Title] AS [PackageName], bp.[NoTrips],
       bs.[UId] AS [UserId], u.[FullName] AS [UserName], bs.[IS_Payment], bs.[CreatedDate],
       bs.[IS_Discount], bs.[CurrentAmmount], bs.[IS_Promo]
FROM [BoostPackageSubscription] bs
JOIN [User] u ON u.[Id] = bs.[UId]
LEFT JOIN [BoostPackage] bp ON bp.[Id] = bs.[BoostPackageId]
WHERE COALESCE(bs.[IS_Payment], 0) = @Status AND COALESCE(bs.[IS_Delted], 0) = 0
ORDER BY bs.[CreatedDate] DESC, bs.[Id] DESC;
