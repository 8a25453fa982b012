/*
 * Subscription result: its long Id and an Is_payment flag.
 */
namespace DataEntites.Model.BoostTrip
{
    public class SubscirptionResponse
    {
        public long Id { get; set; }
        public bool Is_payment { get; set; }
    }
}
