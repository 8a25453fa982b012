-- @TripId, @PageNumber = 1, @RowOfPage = 10
-- One page of the trip's comments (not deleted), newest first, each with its operator reply if any and the paging values.
WITH comments AS (
    SELECT c.[Id] AS [CommentId], c.[TId] AS [TripId], c.[UId] AS [TravlerId], u.[FullName] AS [TravlerName],
           u.[ProfileImagePath] AS [TravlerProfileImageUrl], c.[Comments] AS [TravlerComment], c.[CreatedDate] AS [TravlerPostedDate],
           r.[Id] AS [CommentReplyId], r.[Comments] AS [OperatorComments], r.[CreatedDate] AS [OperatorReplyDateTime],
           COALESCE(c.[IsSpam], 0) AS [IsSpam], c.[ReviewComments], COALESCE(c.[IsAdminReviwed], 0) AS [IsAdminReviwed]
    FROM [TripComment] c
    LEFT JOIN [User] u ON u.[Id] = c.[UId]
    LEFT JOIN [TripCommentsReply] r ON r.[Id] = (SELECT MIN(x.[Id]) FROM [TripCommentsReply] x WHERE x.[CommentId] = c.[Id] AND COALESCE(x.[IsDeleted], 0) = 0)
    WHERE c.[TId] = @TripId AND COALESCE(c.[IsDeleted], 0) = 0
)
SELECT comments.*, @RowOfPage AS [PageSize], @PageNumber AS [PageNo],
       (SELECT (COUNT(*) + @RowOfPage - 1) / @RowOfPage FROM comments) AS [TotalPage]
FROM comments
ORDER BY comments.[TravlerPostedDate] DESC, comments.[CommentId] DESC
LIMIT @RowOfPage OFFSET (@PageNumber - 1) * @RowOfPage;
