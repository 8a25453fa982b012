/*
 * Holds one reply to a trip comment, linked by CommentId and the TripComment navigation property,
 * with its author's UId, text and timestamps.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TripCommentsReply
    {
        public long Id { get; set; }
        public string Comments { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public long CommentId { get; set; }
        public long UId { get; set; }
        public Nullable<System.DateTime> ModifyDate { get; set; }
    
        public virtual TripComment TripComment { get; set; }
    }
}
