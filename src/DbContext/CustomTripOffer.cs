/*
 * Entity for one price offer: OfferPrice with a Note, separate free-text TravellerStatus and
 * OperatorStatus strings, and TravellerComments. It belongs to one CustomTripOfferParticipend
 * through ParticipentId and can have attachments and orders.
 */
namespace Buisness.Core.DbContext
{
    using System;
    using System.Collections.Generic;
    
    public class CustomTripOffer
    {
        public CustomTripOffer()
        {
            // Both collections start empty, not null, on a new object.
            this.CustomTripOfferAttachments = new HashSet<CustomTripOfferAttachment>();
            this.CustomTripOrders = new HashSet<CustomTripOrder>();
        }
    
        public long OfferId { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public long ParticipentId { get; set; }
        public string Note { get; set; }
        public double OfferPrice { get; set; }
        public string TravellerStatus { get; set; }
        public string OperatorStatus { get; set; }
        public string TravellerComments { get; set; }
    
        public virtual CustomTripOfferParticipend CustomTripOfferParticipend { get; set; }
        public virtual ICollection<CustomTripOfferAttachment> CustomTripOfferAttachments { get; set; }
        public virtual ICollection<CustomTripOrder> CustomTripOrders { get; set; }
    }
}
