/*
 * A complaint's subject, details and status flags without user fields, plus nullable paging
 * fields; CreatedDate is nullable, while ModifyDate defaults to DateTime.MinValue.
 */
using System;

namespace DataEntites.Model.User.Complaint
{
    public class UsersComplaint
    {
        public long Id { get; set; }
        public string Subject { get; set; }
        public string ComplaintDetails { get; set; }
        public bool IsResolved { get; set; }
        public bool? IsVisited { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public int? PageSize { get; set; }
        public int? PageNo { get; set; }
        public int? TotalPage { get; set; }
    }
}
