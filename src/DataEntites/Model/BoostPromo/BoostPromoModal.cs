/*
 * Boost package as offered with a promo: title, code, int Discount, Price and CurrentPrice.
 */
namespace DataEntites.Model.BoostPromo
{
    public class BoostPromoModal
    {
        public long BoostPackageId { get; set; }
        public string Title { get; set; }
        public string PromoCode { get; set; }
        public int Discount { get; set; }
        public double Price { get; set; }
        public double CurrentPrice { get; set; }
    }
}
