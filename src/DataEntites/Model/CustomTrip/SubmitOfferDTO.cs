/*
 * Offer on request ReqId: a note, a price, traveller comments and uploaded attachments.
 */
using System.Collections.Generic;

namespace DataEntites.Model.CustomTrip
{
    public class SubmitOfferDTO
    {
        public long ReqId { get; set; }
        public string Note { get; set; }
        public double OfferPrice { get; set; }
        public string TravellerComments { get; set; }
        public List<CustomTripOfferAttachmentDTO> Attachments { get; set; }
    }
}
