/*
 * Boost package record passed to IBoostTrip.AddUpdateNewBoostPackage. The promo fields are
 * nullable, so a package without a promo leaves them null, while Price, NoTrips and the two flags
 * are value types and always hold a value.
 */
namespace DataEntites.Model.BoostTrip
{
    public class BoostTripModel
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public double Price { get; set; }
        public int NoTrips { get; set; }
        public bool? Is_Promo { get; set; }
        public string PromoCode { get; set; }
        public int? Discount { get; set; }
        public long? PromoId { get; set; }
        public string BoostCode { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public long ModifyBy { get; set; }
    }
}
