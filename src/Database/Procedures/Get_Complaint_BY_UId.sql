-- @UserId, @PageNumber = 1, @RowOfPage = 10
-- One page of the user's complaints (not deleted), newest first, with the paging columns.
WITH mine AS (
    SELECT [Id], [Subject], [ComplaintDetails], [IsResolved], [IsVisited], [CreatedDate], [ModifyDate]
    FROM [Complaint]
    WHERE [UId] = @UserId AND COALESCE([IsDeleted], 0) = 0
)
SELECT mine.*, @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM mine) AS [TotalPage]
FROM mine
ORDER BY mine.[CreatedDate] DESC, mine.[Id] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
