/*
 * Entity for a review a User gives a Trip, with review text, a comment, status and active flags,
 * and an OperatorId.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TripReview
    {
        public int Id { get; set; }
        public long TId { get; set; }
        public long UId { get; set; }
        public long OperatorId { get; set; }
        public string Reviews { get; set; }
        /// <summary>
        /// Nullable, so a review can be stored with no star count.
        /// </summary>
        public Nullable<int> Stars { get; set; }
        public bool Status { get; set; }
        public string Comment { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public bool isActive { get; set; }
        /// <summary>
        /// Nullable, unlike isActive and Status, so the admin-review state can be unset.
        /// </summary>
        public Nullable<bool> IsAdminReviewd { get; set; }
    
        public virtual Trip Trip { get; set; }
        public virtual User User { get; set; }
    }
}
