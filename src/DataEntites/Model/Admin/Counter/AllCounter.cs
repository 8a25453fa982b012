/*
 * Admin totals, each a nullable int, so a count that a query does not return stays null instead of
 * reading as zero.
 */
namespace DataEntites.Model.Admin.Counter
{
    public class AllCounter
    {
        public int? TotalRegistredUser { get; set; }
        public int? TotalTrips { get; set; }
        public int? TotalComplaint { get; set; }
        public int? TotalScheduledTrips { get; set; }
        public int? TotalCompleteTrips { get; set; }
        public int? TotalBookedTrips { get; set; }
    }
}
