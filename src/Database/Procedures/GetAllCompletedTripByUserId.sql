-- @UserId, @StatusId = 1, @PageNumber = 1, @RowOfPage = 10
-- One page of the user's trips (not deleted) whose current status is @StatusId, latest end first.
SELECT t.[Title], t.[Id], s.[IsAcive], ts.[Name] AS [StatusName]
FROM [Trip] t
JOIN [TripCurrentStatu] s ON s.[TripId] = t.[Id] AND s.[IsAcive] = 1
LEFT JOIN [TripStatu] ts ON ts.[Id] = s.[TripStatusId]
WHERE t.[UId] = @UserId AND s.[TripStatusId] = @StatusId AND COALESCE(t.[IsDelete], 0) = 0
ORDER BY t.[EndDateTime] DESC, t.[Id] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
