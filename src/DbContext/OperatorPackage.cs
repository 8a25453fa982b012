/*
 * Describes an operator package: name, active flag, trip limit, price and discount fields,
 * details, a delete flag and audit data. It also holds three collections for its assigned
 * packages, rules and subscription packages.
 */
namespace Buisness.Core.DbContext
{
    using System;
    using System.Collections.Generic;
    
    public partial class OperatorPackage
    {
        /// <summary>
        /// Starts all three collections as empty HashSets, so items can be added to a new package
        /// without a null check; the public setters can still replace them with null.
        /// </summary>
        public OperatorPackage()
        {
            this.AssingedPackages = new HashSet<AssingedPackage>();
            this.PackagesRules = new HashSet<PackagesRule>();
            this.SubscriptionPackages = new HashSet<SubscriptionPackage>();
        }
    
        public long Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public int LimitaionTrips { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public long ModifyById { get; set; }
        /// <summary>
        /// Is_Discount, Discount, Price and Is_Delete are nullable, so each may be unset; reading
        /// Value on an unset one throws.
        /// </summary>
        public Nullable<bool> Is_Discount { get; set; }
        public Nullable<int> Discount { get; set; }
        public Nullable<int> Price { get; set; }
        public string Details { get; set; }
        public Nullable<bool> Is_Delete { get; set; }
    
        public virtual ICollection<AssingedPackage> AssingedPackages { get; set; }
        public virtual ICollection<PackagesRule> PackagesRules { get; set; }
        public virtual ICollection<SubscriptionPackage> SubscriptionPackages { get; set; }
    }
}
