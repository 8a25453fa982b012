/*
 * Entity for a complaint held against a User through UId: Subject and ComplaintDetails, IsActive
 * and IsResolved flags, nullable IsVisited and IsDeleted, and ModifyById and ResolvedBy as
 * optional ids.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public class Complaint
    {
        public long Id { get; set; }
        public string Subject { get; set; }
        public string ComplaintDetails { get; set; }
        public bool IsActive { get; set; }
        public bool IsResolved { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public long UId { get; set; }
        public Nullable<long> ModifyById { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<bool> IsVisited { get; set; }
        public Nullable<long> ResolvedBy { get; set; }
    
        public virtual User User { get; set; }
    }
}
