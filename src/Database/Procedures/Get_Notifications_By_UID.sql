-- @UserId, @PageNumber = 1, @RowOfPage = 10
-- One page of the user's notification history, newest first, with the paging values on every row.
SELECT n.[Id], n.[UId], n.[Title], n.[Body], n.[CreatedDate],
       @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM [NotificationHistory] WHERE [UId] = @UserId) AS [TotalPage]
FROM [NotificationHistory] n
WHERE n.[UId] = @UserId
ORDER BY n.[CreatedDate] DESC, n.[Id] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
