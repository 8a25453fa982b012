/*
 * Flat trip row for admin listings: id, title, operator name, from and to place names, start and
 * end times, a double amount, a text status and an active flag.
 */
using System;

namespace DataEntites.Model.Admin.Trip
{
    public class Trip
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string TripOperator { get; set; }
        public string FromPlaceName { get; set; }
        public string ToPlaceName { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public double Amount { get; set; }
        public string TripStatus { get; set; }
        public bool IsActive { get; set; }
    }
}
