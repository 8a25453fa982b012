/*
 * Request passed to IBoostTrip.BoostPackageSubscription: a user UId, a BoostPackageId and an
 * optional promo code.
 */
namespace DataEntites.Model.BoostTrip
{
    public class BoostPackageSubModel
    {
        public long BoostPackageId { get; set; }
        public long UId { get; set; }
        public bool? IS_Promo { get; set; }
        public string PromoCode { get; set; }
    }
}
