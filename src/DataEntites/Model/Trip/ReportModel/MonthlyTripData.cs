/*
 * Holds two whole-number totals, trips posted and bookings, for one monthly report.
 */
namespace DataEntites.Model.Trip.ReportModel
{
    public class MonthlyTripData
    {
        public int TotalTripPosted { get; set; }
        public int TotalBookings { get; set; }
    }
}
