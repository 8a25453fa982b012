/*
 * One itinerary day; the constructor starts DayPlan as an empty list, so tasks can be added
 * without a null check.
 */
using System.Collections.Generic;

namespace DataEntites.Model.Trip
{
    public class IternaryPlan
    {
        public IternaryPlan()
        {
            DayPlan = new List<DayPlan>();
        }

        public long Id { get; set; }
        public string DayName { get; set; }
        public List<DayPlan> DayPlan { get; set; }
    }
}
