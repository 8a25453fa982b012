-- @UserId, @PageNumber = 1, @RowOfPage = 10
-- One page of the user's boost-package subscriptions (not deleted), newest first; BoostCode is the subscription's pin.
WITH subscriptions AS (
    SELECT s.[Id], s.[UId], bp.[Title], CAST(s.[Id] AS TEXT) AS [BoostCode], bp.[NoTrips] AS [TotalBoostTrips],
           s.[RemningBoostTrips], COALESCE(s.[IS_Active], 0) AS [IS_Active], COALESCE(s.[IS_Payment], 0) AS [IS_Payment], s.[CreatedDate]
    FROM [BoostPackageSubscription] s
    JOIN [BoostPackage] bp ON bp.[Id] = s.[BoostPackageId]
    WHERE s.[UId] = @UserId AND COALESCE(s.[IS_Delted], 0) = 0
)
SELECT subscriptions.*, @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM subscriptions) AS [TotalPage]
FROM subscriptions
ORDER BY subscriptions.[CreatedDate] DESC, subscriptions.[Id] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
