/*
 * Request that carries only the id of the offer to accept.
 */
namespace DataEntites.Model.CustomTrip
{
    public class AcceptOfferDTO
    {
        public long OfferId { get; set; }
    }
}
