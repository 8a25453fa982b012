/*
 * Promo code with an int Discount, start and end dates, and an IsActive flag.
 */
using System;

namespace DataEntites.Model.BoostPromo
{
    public class BoostPromo
    {
        public long Id { get; set; }
        public string PromoCode { get; set; }
        public int Discount { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsActive { get; set; }
    }
}
