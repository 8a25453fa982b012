-- @UserId
-- Whether the operator may post another trip today: today's trips against the trip limit of the
-- operator's active subscription package (the default package 1 when there is none).
SELECT CASE WHEN
    (SELECT COUNT(*) FROM [Trip] WHERE [UId] = @UserId AND date([CreatedDate]) = date('now', 'localtime'))
    < COALESCE(
        (SELECT op.[LimitaionTrips] FROM [SubscriptionPackage] sp JOIN [OperatorPackage] op ON op.[Id] = sp.[OId]
         WHERE sp.[UId] = @UserId AND sp.[IsActive] = 1 ORDER BY sp.[Id] DESC LIMIT 1),
        (SELECT [LimitaionTrips] FROM [OperatorPackage] WHERE [Id] = 1))
    THEN 1 ELSE 0 END AS [IsAllow];
