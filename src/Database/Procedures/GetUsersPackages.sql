-- @Status
-- Operator-package subscriptions whose payment status is @Status, with package and user, newest first.
SELECT sp.[Id] AS [SubscriptionId], sp.[OId] AS [PackageID], op.[Name] AS [PackageName], op.[LimitaionTrips],
       sp.[UId] AS [UserId], u.[FullName] AS [UserName], sp.[IS_Payment], sp.[CreatedDate]
FROM [SubscriptionPackage] sp
JOIN [User] u ON u.[Id] = sp.[UId]
LEFT JOIN [OperatorPackage] op ON op.[Id] = sp.[OId]
WHERE COALESCE(sp.[IS_Payment], 0) = @Status
ORDER BY sp.[CreatedDate] DESC, sp.[Id] DESC;
