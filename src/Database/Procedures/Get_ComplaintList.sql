--
-- Every complaint that is not deleted, with the name and e-mail of the user who filed it, newest first.
SELECT c.[Id], c.[UId], u.[FullName] AS [UserName], u.[Email], c.[Subject], c.[ComplaintDetails], c.[IsResolved],
       c.[IsVisited], c.[ResolvedBy], c.[CreatedDate]
FROM [Complaint] c LEFT JOIN [User] u ON u.[Id] = c.[UId]
WHERE COALESCE(c.[IsDeleted], 0) = 0
ORDER BY c.[CreatedDate] DESC, c.[Id] DESC;
