/*
 * Holds one traveller comment on a trip, with an optional operator reply and spam and admin review
 * flags. It carries the same thirteen comment properties as Get_Comments_By_TripId_Result in the
 * same order, preceded by nullable PageSize, TotalPage and PageNo.
 */
using System;

namespace Buisness.Core.DbContext
{
    public  class Get_Comments_By_TripId1_Result
    
    {
        public Nullable<int> PageSize { get; set; }
        public Nullable<int> TotalPage { get; set; }
        public Nullable<int> PageNo { get; set; }
        public long TravlerId { get; set; }
        public string TravlerName { get; set; }
        public string TravlerProfileImageUrl { get; set; }
        public long CommentId { get; set; }
        public string TravlerComment { get; set; }
        public System.DateTime TravlerPostedDate { get; set; }
        public long TripId { get; set; }
        public Nullable<long> CommentReplyId { get; set; }
        public string OperatorComments { get; set; }
        public Nullable<System.DateTime> OperatorReplyDateTime { get; set; }
        public bool IsSpam { get; set; }
        public string ReviewComments { get; set; }
        public bool IsAdminReviwed { get; set; }
    }
    
}
