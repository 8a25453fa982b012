/*
 * Entity for a boost package: NoTrips trips at Price with an optional Discount, optionally tied to
 * a promo through PromoId and the BoostPackagesPromo navigation. When adding or updating one,
 * OperatorPackageService sets the audit fields and flags itself rather than taking them from the
 * caller.
 */
namespace Buisness.Core.DbContext
{
    using System;
    using System.Collections.Generic;
    
    public class BoostPackage
    {
        public BoostPackage()
        {
            // Starts the subscription collection empty, not null, so code can add to it before the
            // package is saved.
            this.BoostPackageSubscriptions = new HashSet<BoostPackageSubscription>();
        }
    
        public long Id { get; set; }
        public int NoTrips { get; set; }
        public double Price { get; set; }
        public Nullable<int> Discount { get; set; }
        public Nullable<bool> Is_Promo { get; set; }
        public Nullable<long> PromoId { get; set; }
        public string Title { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public long ModifyBy { get; set; }
    
        public virtual BoostPackagesPromo BoostPackagesPromo { get; set; }
        public virtual ICollection<BoostPackageSubscription> BoostPackageSubscriptions { get; set; }
    }
}
