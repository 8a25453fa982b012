/*
 * An offer id paired with a comment asking for that offer to be revised.
 */
namespace DataEntites.Model.CustomTrip
{
    public class ReviseOfferDTO
    {
        public long OfferId { get; set; }
        public string Comment { get; set; }
    }
}
