--
-- One row: the number of trips in each current status, site-wide.
SELECT COALESCE(SUM([TripStatusId] = 3), 0) AS [TotalScheduled], COALESCE(SUM([TripStatusId] = 1), 0) AS [TotalComplete],
    COALESCE(SUM([TripStatusId] = 2), 0) AS [TotalInProgress], COALESCE(SUM([TripStatusId] = 4), 0) AS [TotalHold],
    COALESCE(SUM([TripStatusId] = 5), 0) AS [TotalCancel]
FROM [TripDetail] WHERE [IsDelete] = 0;
