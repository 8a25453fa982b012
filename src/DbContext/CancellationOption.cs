/*
 * Entity for a booking cancellation rule: a Name, PercentageToApply, DurationBeforeTripStart, a
 * decimal Charges amount and a Description, with nullable active, deleted and date fields;
 * TripBookings holds the bookings linked to it.
 */
namespace Buisness.Core.DbContext
{
    using System;
    using System.Collections.Generic;
    
    public class CancellationOption
    {
        public CancellationOption()
        {
            // Empty, not null, on a new object.
            this.TripBookings = new HashSet<TripBooking>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public int PercentageToApply { get; set; }
        public int DurationBeforeTripStart { get; set; }
        public decimal Charges { get; set; }
        public string Description { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifiedDate { get; set; }
    
        public virtual ICollection<TripBooking> TripBookings { get; set; }
    }
}
