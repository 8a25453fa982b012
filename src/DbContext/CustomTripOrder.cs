/*
 * Entity for an order on an offer: ReqId, ParticipentId and AcceptedOfferId sit beside request,
 * participation and offer navigations, with AcceptedAmount, string order and payment statuses,
 * PaymentRef, TransectionId, and OrderBy and OrderTo.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public class CustomTripOrder
    {
        public long OrderId { get; set; }
        public long ReqId { get; set; }
        public long ParticipentId { get; set; }
        public long AcceptedOfferId { get; set; }
        public double AcceptedAmount { get; set; }
        public string OrderStatus { get; set; }
        public string PaymentStatus { get; set; }
        public string PaymentRef { get; set; }
        public string TransectionId { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public System.DateTime UpdatedAt { get; set; }
        public long OrderBy { get; set; }
        public long OrderTo { get; set; }
    
        public virtual CustomTripOffer CustomTripOffer { get; set; }
        public virtual CustomTripOfferParticipend CustomTripOfferParticipend { get; set; }
        public virtual CustomTripRequest CustomTripRequest { get; set; }
        public virtual User User { get; set; }
        /// <summary>
        /// User and User1 are two separate User navigations, so one order can reference two users.
        /// </summary>
        public virtual User User1 { get; set; }
    }
}
