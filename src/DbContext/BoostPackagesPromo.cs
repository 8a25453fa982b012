/*
 * Promo code with a whole-number Discount and validity dates; BoostPackage refers to it through an
 * optional PromoId.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class BoostPackagesPromo
    {
        public long Id { get; set; }
        public string PromoCode { get; set; }
        public int Discount { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Nullable, unlike IsActive, so a row can carry no delete flag at all.
        /// </summary>
        public Nullable<bool> Is_Delete { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public long CreatedBy { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public long ModifyBy { get; set; }
    }
}
