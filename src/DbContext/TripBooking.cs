/*
 * Entity for one booking of a Trip by a User. It holds the contact details, the counts of persons
 * and children, the total price, and promo, payment, cancel, active and soft-delete state. It can
 * also point to a CancellationOption.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TripBooking
    {
        public long Id { get; set; }
        public long TId { get; set; }
        public long UId { get; set; }
        public int NoPersons { get; set; }
        /// <summary>
        /// Stored as a double, so totals carry binary floating-point rounding.
        /// </summary>
        public double TotalPrice { get; set; }
        public bool Is_PromoApplyed { get; set; }
        /// <summary>
        /// Nullable, unlike the other flags, so a booking may have no cancel value at all.
        /// </summary>
        public Nullable<bool> IsCanclled { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public long ModifyById { get; set; }
        public string PaymentStatus { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string EmergencyContact { get; set; }
        public bool IsBookForMySelf { get; set; }
        public int Childrens { get; set; }
        /// <summary>
        /// Nullable, so a booking can be saved without any selected cancel option.
        /// </summary>
        public Nullable<int> SelectedCancelOption { get; set; }
    
        public virtual Trip Trip { get; set; }
        public virtual User User { get; set; }
        public virtual CancellationOption CancellationOption { get; set; }
    }
}
