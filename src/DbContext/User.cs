/*
 * Models a user account with profile, login and status fields. It also has virtual references to
 * one Address, OperatorInfo and Role, and to many related trip, package, complaint and custom-trip
 * records. The constructor fills every collection property with an empty HashSet, so items can be
 * added to a new User without null checks, while the single references start as null. Several
 * related types appear in two collections each, told apart only by their names.
 */
namespace Buisness.Core.DbContext
{
    using System;
    using System.Collections.Generic;
    
    public partial class User
    {
        /// <summary>
        /// A freshly constructed User has empty collections, not null ones, so reading Count or
        /// iterating gives zero items instead of an exception. A setter can still assign null
        /// later.
        /// </summary>
        public User()
        {
            this.AssingedPackages = new HashSet<AssingedPackage>();
            this.BoostPackageSubscriptions = new HashSet<BoostPackageSubscription>();
            this.Complaints = new HashSet<Complaint>();
            this.ContactNumbers = new HashSet<ContactNumber>();
            this.LicenceNoes = new HashSet<LicenceNo>();
            this.PromoTbls = new HashSet<PromoTbl>();
            this.SubscriptionPackages = new HashSet<SubscriptionPackage>();
            this.Trips = new HashSet<Trip>();
            this.TripBookings = new HashSet<TripBooking>();
            this.TripComments = new HashSet<TripComment>();
            this.TripReviews = new HashSet<TripReview>();
            this.TripViews = new HashSet<TripView>();
            this.UsersSocialLinks = new HashSet<UsersSocialLink>();
            this.FavtTrips = new HashSet<FavtTrip>();
            this.CustomTripOfferParticipends = new HashSet<CustomTripOfferParticipend>();
            this.CustomTripOrders = new HashSet<CustomTripOrder>();
            // CustomTripOrders and CustomTripOrders1 are separate sets of the same type, so adding
            // an order to one does not add it to the other. The paired request and review sets
            // below work the same way.
            this.CustomTripOrders1 = new HashSet<CustomTripOrder>();
            this.CustomTripRequests = new HashSet<CustomTripRequest>();
            this.CustomTripRequests1 = new HashSet<CustomTripRequest>();
            this.CustomTripReviews = new HashSet<CustomTripReview>();
            this.CustomTripReviews1 = new HashSet<CustomTripReview>();
        }
    
        public long Id { get; set; }
        public string FullName { get; set; }
        public string Password { get; set; }
        public string Gender { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// IsActive and IsDeleted are independent bools, so all four combinations can be stored;
        /// nothing here makes them exclusive.
        /// </summary>
        public bool IsDeleted { get; set; }
        public string Email { get; set; }
        public int RoleId { get; set; }
        /// <summary>
        /// CreatedDate and ModifyDate are non-nullable, so an unset value reads as
        /// DateTime.MinValue. DateOfBirth and ResetPasswordRequestDate, in contrast, can be null.
        /// </summary>
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public Nullable<long> ModifyBy { get; set; }
        public string Remarks { get; set; }
        public string ProfileImagePath { get; set; }
        public string ContactNumber { get; set; }
        public string PhoneNumber { get; set; }
        public Nullable<System.DateTime> DateOfBirth { get; set; }
        public string FirebaseToken { get; set; }
        /// <summary>
        /// These Nullable&lt;bool&gt; flags have three states (true, false and null), and a check
        /// written as == true treats null the same as false.
        /// </summary>
        public Nullable<bool> IsVarified { get; set; }
        public Nullable<bool> IsProfileCompleted { get; set; }
        public Nullable<int> OPT { get; set; }
        public Nullable<System.DateTime> ResetPasswordRequestDate { get; set; }
        public Nullable<bool> IsUserTypeVarified { get; set; }
        public Nullable<bool> isDeactivated { get; set; }
        public Nullable<int> Country { get; set; }
        public Nullable<int> City { get; set; }
        public Nullable<int> CountryCode { get; set; }
    
        /// <summary>
        /// Address, OperatorInfo and Role are single references; the constructor leaves them null.
        /// </summary>
        public virtual Address Address { get; set; }
        public virtual ICollection<AssingedPackage> AssingedPackages { get; set; }
        public virtual ICollection<BoostPackageSubscription> BoostPackageSubscriptions { get; set; }
        public virtual ICollection<Complaint> Complaints { get; set; }
        public virtual ICollection<ContactNumber> ContactNumbers { get; set; }
        public virtual ICollection<LicenceNo> LicenceNoes { get; set; }
        public virtual OperatorInfo OperatorInfo { get; set; }
        public virtual ICollection<PromoTbl> PromoTbls { get; set; }
        public virtual Role Role { get; set; }
        public virtual ICollection<SubscriptionPackage> SubscriptionPackages { get; set; }
        public virtual ICollection<Trip> Trips { get; set; }
        public virtual ICollection<TripBooking> TripBookings { get; set; }
        public virtual ICollection<TripComment> TripComments { get; set; }
        public virtual ICollection<TripReview> TripReviews { get; set; }
        public virtual ICollection<TripView> TripViews { get; set; }
        public virtual ICollection<UsersSocialLink> UsersSocialLinks { get; set; }
        public virtual ICollection<FavtTrip> FavtTrips { get; set; }
        public virtual ICollection<CustomTripOfferParticipend> CustomTripOfferParticipends { get; set; }
        public virtual ICollection<CustomTripOrder> CustomTripOrders { get; set; }
        public virtual ICollection<CustomTripOrder> CustomTripOrders1 { get; set; }
        public virtual ICollection<CustomTripRequest> CustomTripRequests { get; set; }
        public virtual ICollection<CustomTripRequest> CustomTripRequests1 { get; set; }
        public virtual ICollection<CustomTripReview> CustomTripReviews { get; set; }
        public virtual ICollection<CustomTripReview> CustomTripReviews1 { get; set; }
    }
}
