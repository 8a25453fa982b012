/*
 * One offer as shown: its price, its note, separate traveller and operator status strings, the
 * traveller's comments and its stored attachments.
 */
using System;
using System.Collections.Generic;

namespace DataEntites.Model.CustomTrip
{
    public class CustomTripOfferDetailsDTO
    {
        public long OfferId { get; set; }
        public DateTime CreatedAt { get; set; }
        public long ParticipentId { get; set; }
        public string Note { get; set; }
        public double OfferPrice { get; set; }
        public string TravellerStatus { get; set; }
        public string OperatorStatus { get; set; }
        public string TravellerComments { get; set; }
        public List<CustomTripOfferAttachmentDetailsDTO> OfferAttachments { get; set; }
    }
}
