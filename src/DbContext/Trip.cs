/*
 * Holds one trip record: its descriptive text, route endpoints, schedule, price and status flags,
 * plus collections of the records that hang off it, such as bookings, comments, images, reviews,
 * views and favourites. The class is partial and has no logic beyond its constructor, which gives
 * every collection property an empty set so related items can be added at once. Keys like UId,
 * CategoriesId and PROMO_ID are stored as plain numbers beside the navigation properties.
 */
namespace Buisness.Core.DbContext
{
    using System;
    using System.Collections.Generic;
    
    public partial class Trip
    {
        /// <summary>
        /// Each collection starts as an empty HashSet rather than null, so callers can Add to a new
        /// Trip without a null check; a setter can still replace one with null later.
        /// </summary>
        public Trip()
        {
            this.Facilties = new HashSet<Facilty>();
            this.Iternaryplans = new HashSet<Iternaryplan>();
            this.TripBookings = new HashSet<TripBooking>();
            this.TripComments = new HashSet<TripComment>();
            this.TripCurrentStatus = new HashSet<TripCurrentStatu>();
            this.TripImages = new HashSet<TripImage>();
            this.TripReviews = new HashSet<TripReview>();
            this.TripViews = new HashSet<TripView>();
            this.FavtTrips = new HashSet<FavtTrip>();
        }
    
        public long Id { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public int FromVistId { get; set; }
        public int ToVistId { get; set; }
        public System.DateTime StartDateTime { get; set; }
        public System.DateTime EndDateTime { get; set; }
        /// <summary>
        /// Duration is free text kept beside StartDateTime and EndDateTime; nothing here computes
        /// it from them, so the two can disagree.
        /// </summary>
        public string Duration { get; set; }
        public double Amount { get; set; }
        public long UId { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public bool IsActive { get; set; }
        public bool IsDelete { get; set; }
        public long ModifyById { get; set; }
        public Nullable<long> ActiveBy { get; set; }
        public string FeaturesImage { get; set; }
        /// <summary>
        /// These flags are nullable, so null is a third state distinct from false, and readers must
        /// choose how to treat it.
        /// </summary>
        public Nullable<bool> NO_MORE_BOOKING { get; set; }
        public Nullable<long> PROMO_ID { get; set; }
        public Nullable<bool> IS_PROMO_ACTIVE { get; set; }
        public Nullable<double> DiscountPercentage { get; set; }
        public Nullable<bool> Is_Boost { get; set; }
        public Nullable<int> CategoriesId { get; set; }
        public int FromCountry { get; set; }
        public int ToCountry { get; set; }
        public string CancellationPolicy { get; set; }
        public string DocumentsRequired { get; set; }
        public string AgeRestrictions { get; set; }
        public Nullable<bool> PetsAllowed { get; set; }
        public Nullable<bool> SmokingAllowed { get; set; }
        public Nullable<bool> PartiesAllowed { get; set; }
    
        public virtual ICollection<Facilty> Facilties { get; set; }
        public virtual ICollection<Iternaryplan> Iternaryplans { get; set; }
        /// <summary>
        /// User is the trip's operator, linked through UId in the context's mapping.
        /// </summary>
        public virtual User User { get; set; }
        public virtual ICollection<TripBooking> TripBookings { get; set; }
        public virtual ICollection<TripComment> TripComments { get; set; }
        public virtual ICollection<TripCurrentStatu> TripCurrentStatus { get; set; }
        public virtual ICollection<TripImage> TripImages { get; set; }
        public virtual ICollection<TripReview> TripReviews { get; set; }
        public virtual ICollection<TripView> TripViews { get; set; }
        public virtual ICollection<FavtTrip> FavtTrips { get; set; }
    }
}
