/*
 * Entity for a comment a User posts on a Trip, with spam, deletion and admin-review flags and a
 * collection of replies.
 */
namespace Buisness.Core.DbContext
{
    using System.Collections.Generic;
    
    public partial class TripComment
    {
        /// <summary>
        /// Starts the replies as an empty HashSet, so callers can add replies to a new comment
        /// without a null check.
        /// </summary>
        public TripComment()
        {
            this.TripCommentsReplies = new HashSet<TripCommentsReply>();
        }
    
        public long Id { get; set; }
        public long TId { get; set; }
        public long UId { get; set; }
        public string Comments { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsSpam { get; set; }
        public string ReviewComments { get; set; }
        public bool IsAdminReviwed { get; set; }
    
        public virtual Trip Trip { get; set; }
        public virtual User User { get; set; }
        public virtual ICollection<TripCommentsReply> TripCommentsReplies { get; set; }
    }
}
