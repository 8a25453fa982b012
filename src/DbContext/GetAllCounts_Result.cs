/*
 * Holds the same six nullable totals as GetAllCounts1_Result, so callers adding or displaying them
 * must treat null as distinct from zero.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetAllCounts_Result
    {
        public Nullable<int> TotalRegistredUser { get; set; }
        public Nullable<int> TotalTrips { get; set; }
        public Nullable<int> TotalComplaint { get; set; }
        public Nullable<int> TotalScheduledTrips { get; set; }
        public Nullable<int> TotalCompleteTrips { get; set; }
        public Nullable<int> TotalBookedTrips { get; set; }
    }
}
