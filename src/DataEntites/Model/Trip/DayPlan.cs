/*
 * One task line under the itinerary day DayId.
 */
namespace DataEntites.Model.Trip
{
    public class DayPlan
    {
        public long Id { get; set; }
        public long DayId { get; set; }
        public string TaskDetaisl { get; set; }
    }
}
