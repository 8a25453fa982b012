/*
 * Describes a customer's request for a custom trip, and the reviews written against such a
 * request, as plain property classes with navigation references. CustomTripRequest links to origin
 * and destination countries and places, to two users, and to four child collections: offers,
 * orders, attachments and reviews. CustomTripReview points back to one request and to two users.
 * No method here validates or computes anything, so dates, budgets and status are stored exactly
 * as given.
 */
namespace Buisness.Core.DbContext
{
    using System;
    using System.Collections.Generic;
    
    public partial class CustomTripRequest
    {
        /// <summary>
        /// Every new request starts with empty child collections rather than null ones, so code can
        /// call Add on them or enumerate them straight away without a null check.
        /// </summary>
        public CustomTripRequest()
        {
            this.CustomTripOfferParticipends = new HashSet<CustomTripOfferParticipend>();
            this.CustomTripOrders = new HashSet<CustomTripOrder>();
            this.CustomTripReqAttachments = new HashSet<CustomTripReqAttachment>();
            this.CustomTripReviews = new HashSet<CustomTripReview>();
        }
    
        public long ReferenceId { get; set; }
        public string Title { get; set; }
        public int FromCountry { get; set; }
        public int FromPlace { get; set; }
        public int ToCountry { get; set; }
        public int ToPlace { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        /// <summary>
        /// Duration is stored on its own and is not derived from StartDate and EndDate here, so
        /// changing either date leaves Duration unchanged unless the caller updates it too.
        /// </summary>
        public int Duration { get; set; }
        public int NumberOfGuest { get; set; }
        /// <summary>
        /// The two budget bounds are independent doubles, and nothing in this class checks that
        /// MinBudget is at most MaxBudget.
        /// </summary>
        public double MinBudget { get; set; }
        public double MaxBudget { get; set; }
        public string PreferLanguage { get; set; }
        public string TripType { get; set; }
        public string AccomodationType { get; set; }
        public string TransportType { get; set; }
        public string Activities { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Because the type is nullable, the flag has three states: true, false, or null when it
        /// was never set.
        /// </summary>
        public Nullable<bool> IsBroadCast { get; set; }
        public long CreatedBy { get; set; }
        /// <summary>
        /// OperatorId is null when no operator is tied to the request, whereas CreatedBy always
        /// holds a value.
        /// </summary>
        public Nullable<long> OperatorId { get; set; }
        /// <summary>
        /// The status is free text rather than a fixed set of values, so any comparison depends on
        /// the exact strings used.
        /// </summary>
        public string ReqStatus { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string EmergencyPhone { get; set; }
        public string Email { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public System.DateTime UpdatedAt { get; set; }
        public bool IsDeleted { get; set; }
    
        /// <summary>
        /// Both Country and Country1 point to Country, one per foreign key: Country follows
        /// FromCountry and Country1 ToCountry.
        /// </summary>
        public virtual Country Country { get; set; }
        public virtual Country Country1 { get; set; }
        public virtual ICollection<CustomTripOfferParticipend> CustomTripOfferParticipends { get; set; }
        public virtual ICollection<CustomTripOrder> CustomTripOrders { get; set; }
        public virtual ICollection<CustomTripReqAttachment> CustomTripReqAttachments { get; set; }
        /// <summary>
        /// User and User1 are two separate references to the same type, so one request can relate
        /// to two different users.
        /// </summary>
        public virtual User User { get; set; }
        public virtual User User1 { get; set; }
        /// <summary>
        /// VisitPlace and VisitPlace1 are likewise two separate references to places.
        /// </summary>
        public virtual VisitPlace VisitPlace { get; set; }
        public virtual VisitPlace VisitPlace1 { get; set; }
        public virtual ICollection<CustomTripReview> CustomTripReviews { get; set; }
    }

    /// <summary>
    /// Declared as a plain class rather than a partial one, so no other partial declaration can add
    /// members to it.
    /// </summary>
    public class CustomTripReview
    {
        public int Id { get; set; }
        public string Reviews { get; set; }
        /// <summary>
        /// Null when the review carries no star rating, and no range for the value is enforced
        /// here.
        /// </summary>
        public Nullable<int> Stars { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public long UId { get; set; }
        public long OperatorId { get; set; }
        public long TId { get; set; }
        /// <summary>
        /// Status and IsActive are separate flags; IsAdminReviewd is nullable, so an unset value is
        /// distinct from false.
        /// </summary>
        public bool Status { get; set; }
        public bool IsActive { get; set; }
        public string Comment { get; set; }
        public Nullable<bool> IsAdminReviewd { get; set; }
    
        public virtual CustomTripRequest CustomTripRequest { get; set; }
        public virtual User User { get; set; }
        public virtual User User1 { get; set; }
    }
}
