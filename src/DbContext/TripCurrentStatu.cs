/*
 * Records one status entry for a trip, joining TripId to Trip and TripStatusId to TripStatu; a
 * trip can hold several, as Trip keeps a collection of them.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TripCurrentStatu
    {
        public long Id { get; set; }
        public int TripStatusId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifyDate { get; set; }
        public Nullable<bool> IsAcive { get; set; }
        public long TripId { get; set; }
    
        public virtual Trip Trip { get; set; }
        public virtual TripStatu TripStatu { get; set; }
    }
}
