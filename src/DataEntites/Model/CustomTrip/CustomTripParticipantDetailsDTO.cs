/*
 * Operator OperatorId taking part in request ReqId, with a status string and the list of that
 * participant's offers.
 */
using System;
using System.Collections.Generic;

namespace DataEntites.Model.CustomTrip
{
    public class CustomTripParticipantDetailsDTO
    {
        public long ParticipentId { get; set; }
        public long OperatorId { get; set; }
        public long ReqId { get; set; }
        public DateTime CreatedAt { get; set; }
        public string Status { get; set; }
        public List<CustomTripOfferDetailsDTO> Offers { get; set; }
    }
}
