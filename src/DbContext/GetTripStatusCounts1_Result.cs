/*
 * Holds five nullable totals of trips by state, identical in shape to GetTripStatusCounts_Result;
 * a null total is not the same as zero.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetTripStatusCounts1_Result
    {
        public Nullable<int> TotalScheduled { get; set; }
        public Nullable<int> TotalComplete { get; set; }
        public Nullable<int> TotalInProgress { get; set; }
        public Nullable<int> TotalHold { get; set; }
        public Nullable<int> TotalCancel { get; set; }
    }
}
