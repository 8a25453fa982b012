--
-- One row per active, scheduled trip that starts within the coming seven days.
SELECT t.[Id], t.[Title]
FROM [Trip] t
JOIN [TripCurrentStatu] s ON s.[TripId] = t.[Id] AND s.[IsAcive] = 1
WHERE s.[TripStatusId] = 3 AND t.[IsActive] = 1 AND COALESCE(t.[IsDelete], 0) = 0
  AND t.[StartDateTime] > datetime('now', 'localtime')
  AND date(t.[StartDateTime]) <= date('now', 'localtime', '+7 days')
ORDER BY t.[StartDateTime];
