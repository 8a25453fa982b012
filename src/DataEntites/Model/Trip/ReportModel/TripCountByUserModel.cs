/*
 * Per-user trip counts by status, plus bookings and views. Every field is nullable, so a missing
 * count arrives as null rather than zero, and readers must handle both.
 */
namespace DataEntites.Model.Trip.ReportModel
{
    public class TripCountByUserModel
    {
        public int? TotalTrips { get; set; }
        public int? TotalHoldTrips { get; set; }
        public int? TotalScheduledTrips { get; set; }
        public int? TotalInprogressTrips { get; set; }
        public int? TotalCanceldTrips { get; set; }
        public int? TotalCompleteTrips { get; set; }
        public int? TotalBookings { get; set; }
        public int? TotalTripViews { get; set; }
    }
}
