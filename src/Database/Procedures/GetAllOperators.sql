-- @PageNumber = 1, @RowOfPage = 10
-- One page of the operators (role 3, not deleted) with their role name and the paging columns.
WITH ops AS (
    SELECT u.[Id], u.[FullName], u.[Email], u.[ContactNumber], u.[RoleId], r.[Name] AS [RoleName], u.[IsActive],
           u.[ProfileImagePath], u.[CreatedDate]
    FROM [User] u LEFT JOIN [Role] r ON r.[Id] = u.[RoleId]
    WHERE u.[RoleId] = 3 AND COALESCE(u.[IsDeleted], 0) = 0
)
SELECT ops.*, @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM ops) AS [TotalPage]
FROM ops
ORDER BY ops.[Id]
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
