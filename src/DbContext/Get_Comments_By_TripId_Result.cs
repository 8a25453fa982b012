/*
 * Holds one traveller comment on a trip, with an optional operator reply and review flags, and no
 * paging values.
 */
using System;

namespace Buisness.Core.DbContext
{
   public  class Get_Comments_By_TripId_Result
    {
        public long TravlerId { get; set; }
        public string TravlerName { get; set; }
        public string TravlerProfileImageUrl { get; set; }
        public long CommentId { get; set; }
        public string TravlerComment { get; set; }
        public System.DateTime TravlerPostedDate { get; set; }
        public long TripId { get; set; }
        /// <summary>
        /// CommentReplyId and OperatorReplyDateTime are nullable and OperatorComments is a string,
        /// so each reply field needs its own null check.
        /// </summary>
        public Nullable<long> CommentReplyId { get; set; }
        public string OperatorComments { get; set; }
        public Nullable<System.DateTime> OperatorReplyDateTime { get; set; }
        public bool IsSpam { get; set; }
        public string ReviewComments { get; set; }
        public bool IsAdminReviwed { get; set; }
    }
}
