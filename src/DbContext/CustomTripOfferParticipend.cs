/*
 * Entity identified by ParticipentId that holds OperatorId and ReqId with User and
 * CustomTripRequest navigations and a free-text Status. It collects the CustomTripOffers made
 * under it and the CustomTripOrders that reference it; both collections start empty.
 */
namespace Buisness.Core.DbContext
{
    using System;
    using System.Collections.Generic;
    
    public class CustomTripOfferParticipend
    {
        public CustomTripOfferParticipend()
        {
            this.CustomTripOffers = new HashSet<CustomTripOffer>();
            this.CustomTripOrders = new HashSet<CustomTripOrder>();
        }
    
        public long ParticipentId { get; set; }
        public long OperatorId { get; set; }
        public long ReqId { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public string Status { get; set; }
    
        public virtual ICollection<CustomTripOffer> CustomTripOffers { get; set; }
        public virtual CustomTripRequest CustomTripRequest { get; set; }
        public virtual User User { get; set; }
        public virtual ICollection<CustomTripOrder> CustomTripOrders { get; set; }
    }
}
