/*
 * Price figures for a trip and user, with promo flag and code; CurrentAmount is stored as given,
 * not derived here from ActualAmount and DiscountPercentage.
 */
namespace DataEntites.Model.Trip.TripPrice
{
    public class TripPrices
    {
        public double ActualAmount { get; set; }
        public double CurrentAmount { get; set; }
        public double DiscountPercentage { get; set; }
        public bool HavePromo { get; set; }
        public string PromoCode { get; set; }
        public long trip_id { get; set; }
        public long user_id { get; set; }
    }
}
