--
-- Every user that is not deleted, with the role name, newest first.
SELECT u.[Id], u.[FullName], u.[Email], u.[ContactNumber], u.[RoleId], r.[Name] AS [RoleName], u.[IsActive],
       u.[ProfileImagePath], u.[CreatedDate]
FROM [User] u LEFT JOIN [Role] r ON r.[Id] = u.[RoleId]
WHERE COALESCE(u.[IsDeleted], 0) = 0
ORDER BY u.[Id] DESC;
