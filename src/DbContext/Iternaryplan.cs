/*
 * Entity linking a Trip to its DayPlans, labelled by the string DyaNumber.
 */
namespace Buisness.Core.DbContext
{
    using System.Collections.Generic;
    
    public partial class Iternaryplan
    {
        public Iternaryplan()
        {
            // Starts empty so DayPlans can be added at once; DayPlan.DyId points back here, and
            // TripId pairs with Trip by naming convention.
            this.DayPlans = new HashSet<DayPlan>();
        }
    
        public long Id { get; set; }
        public long TripId { get; set; }
        public string DyaNumber { get; set; }
    
        public virtual Trip Trip { get; set; }
        public virtual ICollection<DayPlan> DayPlans { get; set; }
    }
}
