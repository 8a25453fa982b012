/*
 * Describes one booked trip for a user: the trip id and title, the booking date, an active flag
 * and the trip's status as text.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class Get_Users_Booked_Trip_Result
    {
        public long TripId { get; set; }
        public System.DateTime BookedDate { get; set; }
        public bool IsActive { get; set; }
        public string TripTitle { get; set; }
        public string TripStatus { get; set; }
    }
}
