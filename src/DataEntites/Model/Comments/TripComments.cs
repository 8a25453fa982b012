/*
 * Puts the paging fields, the traveller's comment, the optional operator reply and the moderation
 * state (IsSpam, ReviewComments, IsAdminReviwed) into one flat shape.
 */
using System;

namespace DataEntites.Model.Comments
{
    /// <summary>One comment row (with at most one operator reply); also the admin's moderation request.</summary>
    public class TripComments
    {
        public int? PageSize { get; set; }
        public int? PageNo { get; set; }
        public int? TotalPage { get; set; }
        public long CommentId { get; set; }
        public long TripId { get; set; }
        public long TravlerId { get; set; }
        public string TravlerName { get; set; }
        public string TravlerProfileImageUrl { get; set; }
        public string TravlerComment { get; set; }
        public DateTime TravlerPostedDate { get; set; }
        /// <summary>
        /// CommentReplyId and OperatorReplyDateTime are nullable, so a comment with no reply maps
        /// with these and OperatorComments all null.
        /// </summary>
        public long? CommentReplyId { get; set; }
        public string OperatorComments { get; set; }
        public DateTime? OperatorReplyDateTime { get; set; }
        public bool IsSpam { get; set; }
        public string ReviewComments { get; set; }
        public bool IsAdminReviwed { get; set; }
    }
}
