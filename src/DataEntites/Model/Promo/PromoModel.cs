/*
 * Promo row with paging fields, owner UId, PromoCode, Promo_Key, a double DiscountPercentage,
 * start and end dates, and an active flag.
 */
using System;

namespace DataEntites.Model.Promo
{
    public class PromoModel
    {
        public int? PageSize { get; set; }
        public int? PageNo { get; set; }
        public int? TotalPage { get; set; }
        public long Id { get; set; }
        public long UId { get; set; }
        public string PromoCode { get; set; }
        public string Promo_Key { get; set; }
        public double DiscountPercentage { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsActive { get; set; }
    }
}
