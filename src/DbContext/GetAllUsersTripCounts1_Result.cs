/*
 * Holds trip totals by state, all as nullable ints. Compared with GetAllUsersTripCounts_Result it
 * adds TotalBookings and TotalTripViews, so code mapping between the two must drop those fields or
 * default them.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetAllUsersTripCounts1_Result
    {
        public Nullable<int> TotalTrips { get; set; }
        public Nullable<int> TotalHoldTrips { get; set; }
        public Nullable<int> TotalScheduledTrips { get; set; }
        public Nullable<int> TotalInprogressTrips { get; set; }
        public Nullable<int> TotalCanceldTrips { get; set; }
        public Nullable<int> TotalCompleteTrips { get; set; }
        public Nullable<int> TotalBookings { get; set; }
        public Nullable<int> TotalTripViews { get; set; }
    }
}
