/*
 * Holds five nullable totals of trips by state (scheduled, complete, in progress, hold and
 * cancel), matching GetTripStatusCounts1_Result field for field.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetTripStatusCounts_Result
    {
        public Nullable<int> TotalScheduled { get; set; }
        public Nullable<int> TotalComplete { get; set; }
        public Nullable<int> TotalInProgress { get; set; }
        public Nullable<int> TotalHold { get; set; }
        public Nullable<int> TotalCancel { get; set; }
    }
}
