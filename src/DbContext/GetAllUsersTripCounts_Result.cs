/*
 * Holds trip totals for held, scheduled, in-progress, cancelled and completed trips plus an
 * overall total, each a nullable int that may be null.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetAllUsersTripCounts_Result
    {
        public Nullable<int> TotalTrips { get; set; }
        public Nullable<int> TotalHoldTrips { get; set; }
        public Nullable<int> TotalScheduledTrips { get; set; }
        public Nullable<int> TotalInprogressTrips { get; set; }
        public Nullable<int> TotalCanceldTrips { get; set; }
        public Nullable<int> TotalCompleteTrips { get; set; }
    }
}
