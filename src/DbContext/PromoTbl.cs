/*
 * Promo code owned by a User through UId, with a percentage discount, validity dates, active and
 * deleted flags and an optional modifier id.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class PromoTbl
    {
        public long Id { get; set; }
        public long UId { get; set; }
        public string PromoCode { get; set; }
        public string Promo_Key { get; set; }
        /// <summary>
        /// A double percentage, whereas BoostPackagesPromo.Discount is an int.
        /// </summary>
        public double DiscountPercentage { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public Nullable<long> ModifyId { get; set; }
    
        /// <summary>
        /// Required relation configured in the context, with UId as its foreign key.
        /// </summary>
        public virtual User User { get; set; }
    }
}
