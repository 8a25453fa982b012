-- @TripId, @OperatorId
-- The comments (not deleted) on the trip when @OperatorId owns it, newest first, each with its operator reply if any.
SELECT c.[Id] AS [CommentId], c.[TId] AS [TripId], c.[UId] AS [TravlerId], u.[FullName] AS [TravlerName],
       u.[ProfileImagePath] AS [TravlerProfileImageUrl], c.[Comments] AS [TravlerComment], c.[CreatedDate] AS [TravlerPostedDate],
       r.[Id] AS [CommentReplyId], r.[Comments] AS [OperatorComments], r.[CreatedDate] AS [OperatorReplyDateTime],
       COALESCE(c.[IsSpam], 0) AS [IsSpam], c.[ReviewComments], COALESCE(c.[IsAdminReviwed], 0) AS [IsAdminReviwed]
FROM [TripComment] c
JOIN [Trip] t ON t.[Id] = c.[TId]
LEFT JOIN [User] u ON u.[Id] = c.[UId]
LEFT JOIN [TripCommentsReply] r ON r.[Id] = (SELECT MIN(x.[Id]) FROM [TripCommentsReply] x WHERE x.[CommentId] = c.[Id] AND COALESCE(x.[IsDeleted], 0) = 0)
WHERE c.[TId] = @TripId AND t.[UId] = @OperatorId AND COALESCE(c.[IsDeleted], 0) = 0
ORDER BY c.[CreatedDate] DESC, c.[Id] DESC;
