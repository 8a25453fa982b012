/*
 * Everything about one custom request: the request itself, its participants with their offers, the
 * order if there is one, and its reviews.
 */
using System.Collections.Generic;

namespace DataEntites.Model.CustomTrip
{
    public class CustomTripDetailsDTO
    {
        public CustomTripDTO TripRequest { get; set; }
        public List<CustomTripParticipantDetailsDTO> Participants { get; set; }
        public CustomTripOrderDetailsDTO Order { get; set; }
        public List<CustomTripReviewDetailsDTO> Reviews { get; set; }
    }
}
