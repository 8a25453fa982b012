/*
 * Counts of trips in five statuses; each is nullable, so an absent count stays null instead of
 * reading as zero.
 */
namespace DataEntites.Model.Trip.ReportModel
{
    public class TripStatusCount
    {
        public int? TotalScheduled { get; set; }
        public int? TotalComplete { get; set; }
        public int? TotalInProgress { get; set; }
        public int? TotalHold { get; set; }
        public int? TotalCancel { get; set; }
    }
}
