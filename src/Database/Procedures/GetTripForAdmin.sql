--
-- Every trip for the admin grid, last posted first, with operator, places, current status and active flag.
SELECT [Id], [Title], [TripOperator], [FromPlaceName], [ToPlaceName], [StartDateTime], [EndDateTime], [Amount], [TripStatus], [IsActive]
FROM [TripDetail] WHERE [IsDelete] = 0
ORDER BY [CreatedDate] DESC, [Id] DESC;
