/*
 * Holds six totals, each a nullable int, so a missing total reads as null rather than zero; the
 * shape matches GetAllCounts_Result exactly.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetAllCounts1_Result
    {
        public Nullable<int> TotalRegistredUser { get; set; }
        public Nullable<int> TotalTrips { get; set; }
        public Nullable<int> TotalComplaint { get; set; }
        public Nullable<int> TotalScheduledTrips { get; set; }
        public Nullable<int> TotalCompleteTrips { get; set; }
        public Nullable<int> TotalBookedTrips { get; set; }
    }
}
