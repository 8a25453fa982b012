-- @SearchId, @Type = 'T'
-- Trips by @Type: 'T' the trip with id @SearchId, 'U' the trips of user @SearchId, 'S' the active trips in status @SearchId.
SELECT * FROM [TripDetail]
WHERE [IsDelete] = 0 AND ((@Type = 'T' AND [Id] = @SearchId) OR (@Type = 'U' AND [UId] = @SearchId)
    OR (@Type = 'S' AND [TripStatusId] = @SearchId AND [IsActive] = 1))
ORDER BY [StartDateTime], [Id];
