--
-- Site-wide counters: operators and travellers (users not deleted), trips not deleted, and reviews.
SELECT
    (SELECT COUNT(*) FROM [User] WHERE [RoleId] = 3 AND COALESCE([IsDeleted], 0) = 0) AS [TotalOperators],
    (SELECT COUNT(*) FROM [Trip] WHERE COALESCE([IsDelete], 0) = 0) AS [TotalTrips],
    (SELECT COUNT(*) FROM [User] WHERE [RoleId] = 4 AND COALESCE([IsDeleted], 0) = 0) AS [TotalTravellers],
    (SELECT COUNT(*) FROM [TripReview]) AS [TotalReviews];
