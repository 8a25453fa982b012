/*
 * Contract for trip comments: adding comments and replies, paged or operator-scoped listing, spam
 * marking and updates.
 */
using DataEntites.Model.Comments;

namespace Buisness.Core.TripComments
{
    public interface ITripComments
    {
        object AddComment(long Uid, TravlerComments travlerComments);
        object AddReply(long UId, TripReplyComments tripReplyComments);
        object GetTripCommentsByTripId(long Id, int pageNo, int pageSize);
        object GetTripCommentsByTripIdAndOpId(long OperatorId, long TripId);
        /// <summary>
        /// Both update members take the DataEntites TripComments model. It is qualified because the
        /// enclosing namespace is also named TripComments.
        /// </summary>
        object UpdateCommentIsSpam(DataEntites.Model.Comments.TripComments tripComments);
        object UpdateTripComments(DataEntites.Model.Comments.TripComments tripComment);
    }
}
