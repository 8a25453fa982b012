/*
 * Stores travelers' comments and replies on trips, and lets comments be listed, edited and flagged
 * as spam. Writes go through the class's entity context, while lists come from stored procedures
 * through SpRepository, one paged by trip and one filtered by trip and operator. Each method
 * answers with a serialized message and a success flag; only the two add methods turn exceptions
 * into a failure message.
 */
using Buisness.Core.DbContext;
using DataEntites.GeneraicRepositroy;
using DataEntites.Model.Comments;
using System;
using System.Collections.Generic;
using System.Linq;
using Utilties.Genral;

namespace Buisness.Core.TripComments
{
    /// <summary>
    /// Implements ITripComments with its own entity context per instance.
    /// </summary>
    public class TripCommentsService : ITripComments
    {
        /// <summary>
        /// Used for the writes and the lookups by key; the list reads go through SpRepository
        /// instead.
        /// </summary>
        SelriRixEntities db = new SelriRixEntities();
        /// <summary>
        /// Nothing checks the comment text or the trip. The comment is saved as not deleted, with
        /// the given user as author and both timestamps set to now. Any exception, such as a
        /// database rejection on save, becomes a failure message.
        /// </summary>
        public object AddComment(long Uid, TravlerComments travlerComments)
        {
            try
            {
                TripComment tripComment = new TripComment();
                tripComment.IsDeleted = false;
                tripComment.ModifyDate = DateTime.Now;
                tripComment.CreatedDate = DateTime.Now;
                tripComment.Comments = travlerComments.Comment;
                tripComment.TId = travlerComments.TId;
                tripComment.UId = Uid;

                // save a trip comment
                db.TripComments.Add(tripComment);

                // save to db
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Comments save successufuly posted",true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        /// <summary>
        /// A user may reply at most once per comment: an existing reply with the same CommentId and
        /// UId refuses the new one, while replies from other users to the same comment are allowed.
        /// </summary>
        public object AddReply(long UId, TripReplyComments tripReplyComments)
        {
            try
            {
                // create a new reply Obj
                TripCommentsReply tripCommentsReply = new TripCommentsReply();

                // check if user is already replyed
                if (db.TripCommentsReplies.FirstOrDefault(x => x.CommentId == tripReplyComments.CommentId && x.UId == UId) != null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("You already replyed to this comment", false);
                }

                // assign a trevler id and comments to trip Reply obj
                tripCommentsReply.CommentId = tripReplyComments.CommentId;
                tripCommentsReply.Comments = tripReplyComments.ReplyComments;
                tripCommentsReply.CreatedDate = DateTime.Now;
                tripCommentsReply.ModifyDate = DateTime.Now;
                tripCommentsReply.UId = UId;
                // save a trip comment
                db.TripCommentsReplies.Add(tripCommentsReply);

                // save to db
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Comments save successufuly posted", true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        /// <summary>
        /// Unlike the booking lists, a null or empty result here counts as a failure, "No Comments
        /// Found"; the paging values come from the first row.
        /// </summary>
        public object GetTripCommentsByTripId(long Id, int pageNo, int pageSize)
        {
            System.Data.SqlClient.SqlParameter tripId = new System.Data.SqlClient.SqlParameter("TripId", System.Data.SqlDbType.BigInt);
            System.Data.SqlClient.SqlParameter PageNo = new System.Data.SqlClient.SqlParameter("PageNumber", System.Data.SqlDbType.Int);
            System.Data.SqlClient.SqlParameter rowOfpage = new System.Data.SqlClient.SqlParameter("RowOfPage", System.Data.SqlDbType.Int);
            tripId.Value = Id;
            PageNo.Value = pageNo;
            rowOfpage.Value = pageSize;
            List<DataEntites.Model.Comments.TripComments> tripComments = DataEntites.GeneraicRepositroy.SpRepository<DataEntites.Model.Comments.TripComments>.GetListWithStoreProcedure("exec Get_Comments_By_TripId @TripId,@PageNumber,@RowOfPage", tripId, PageNo, rowOfpage);

            if (tripComments != null && tripComments.Any())
            {
                return ObjectSerilization.GetSerilizedObject("Comments Found", true, tripComments, tripComments[0].PageSize, tripComments[0].PageNo, tripComments[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Comments Found", false);
            }
        }

        /// <summary>
        /// Not paged: returns every comment the procedure finds for the trip and operator, and an
        /// empty result counts as a failure.
        /// </summary>
        public object GetTripCommentsByTripIdAndOpId(long OperatorId, long TripId)
        {
            System.Data.SqlClient.SqlParameter operatorId = new System.Data.SqlClient.SqlParameter("OperatorId", System.Data.SqlDbType.BigInt);
            System.Data.SqlClient.SqlParameter tripId = new System.Data.SqlClient.SqlParameter("TripId", System.Data.SqlDbType.BigInt);
            tripId.Value = TripId;
            operatorId.Value = OperatorId;
            List<DataEntites.Model.Comments.TripComments> tripComments = SpRepository<DataEntites.Model.Comments.TripComments>.GetListWithStoreProcedure("exec Get_Comments_By_TripId_And_Operator_Id @TripId,@OperatorId", tripId, operatorId);
            if (tripComments.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Comments Founds", true, tripComments);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Comments Not Founds", false);
            }
        }

        /// <summary>
        /// Finds the comment by CommentId and overwrites IsSpam and ReviewComments with the given
        /// values, so the same call can clear the spam flag.
        /// </summary>
        public object UpdateCommentIsSpam(DataEntites.Model.Comments.TripComments tripComments)
        {

            TripComment tripComment = db.TripComments.Find(tripComments.CommentId);
            if (tripComment != null)
            {
                tripComment.IsSpam = tripComments.IsSpam;
                tripComment.ReviewComments = tripComments.ReviewComments;
                tripComment.ModifyDate = DateTime.Now;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Comment Status Updated", true);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("Comment not found", false);
            
        }

        /// <summary>
        /// Only CommentId and TravlerComment are read from the model; the stored text is replaced
        /// and the comment is marked as reviewed by an admin.
        /// </summary>
        public object UpdateTripComments(DataEntites.Model.Comments.TripComments tripComment)
        {
            TripComment storedComment = db.TripComments.Find(tripComment.CommentId);
            if(storedComment != null)
            {
                storedComment.Comments = tripComment.TravlerComment;
                storedComment.ModifyDate = DateTime.Now;
                storedComment.IsAdminReviwed = true;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Comments Modified", true);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No Comments Found", false);
        }
    }
}
