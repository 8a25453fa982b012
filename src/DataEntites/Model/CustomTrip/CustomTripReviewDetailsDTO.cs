/*
 * Review row: text, int Stars, the reviewer UId, OperatorId, trip TId, a status string, an active
 * flag, a comment and an admin-reviewed flag.
 */
using System;

namespace DataEntites.Model.CustomTrip
{
    public class CustomTripReviewDetailsDTO
    {
        public int Id { get; set; }
        public string Reviews { get; set; }
        public int Stars { get; set; }
        public DateTime CreatedDate { get; set; }
        public long UId { get; set; }
        public long OperatorId { get; set; }
        public long TId { get; set; }
        public string Status { get; set; }
        public bool IsActive { get; set; }
        public string Comment { get; set; }
        public bool IsAdminReviewd { get; set; }
    }
}
