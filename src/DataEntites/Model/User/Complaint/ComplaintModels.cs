/*
 * A complaint with the user's name and email, subject, details and resolution state; ResolvedBy,
 * IsVisited and CreatedDate are nullable, so readers must handle null for each.
 */
using System;

namespace DataEntites.Model.User.Complaint
{
    public class ComplaintModels
    {
        public long Id { get; set; }
        public long UId { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Subject { get; set; }
        public string ComplaintDetails { get; set; }
        public bool IsResolved { get; set; }
        public bool? IsVisited { get; set; }
        public long? ResolvedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
    }
}
