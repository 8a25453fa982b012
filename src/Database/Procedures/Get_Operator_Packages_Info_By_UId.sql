-- @OperatorId
-- The operator's package (of the active subscription, else the default package 1), one row per active rule of it.
WITH pkg AS (
    SELECT COALESCE(
        (SELECT sp.[OId] FROM [SubscriptionPackage] sp WHERE sp.[UId] = @OperatorId AND sp.[IsActive] = 1 ORDER BY sp.[Id] DESC LIMIT 1),
        1) AS [Id]
    FROM [User] u WHERE u.[Id] = @OperatorId AND u.[RoleId] = 3
)
SELECT op.[Name] AS [PackageName], op.[LimitaionTrips] AS [TripLimits],
       'You can post ' || op.[LimitaionTrips] || ' trips a day' AS [TripLimitation], r.[RulsContent]
FROM pkg
JOIN [OperatorPackage] op ON op.[Id] = pkg.[Id]
LEFT JOIN [PackagesRule] r ON r.[PackageId] = op.[Id] AND COALESCE(r.[IsActive], 1) = 1
ORDER BY r.[Id];
