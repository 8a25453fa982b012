/*
 * Describes a user's boost package subscription with the same fields as
 * GetUsersBoostSubPackages1_Result, including a nullable trip count and amount.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetUsersBoostSubPackages_Result
    {
        public string PackageName { get; set; }
        public Nullable<int> NoTrips { get; set; }
        public string UserName { get; set; }
        public Nullable<long> UserId { get; set; }
        public bool IS_Payment { get; set; }
        public long SubscriptionId { get; set; }
        public Nullable<long> PackageID { get; set; }
        public System.DateTime CreatedDate { get; set; }
        /// <summary>
        /// IS_Discount and IS_Promo are nullable, so unset is distinct from false, whereas
        /// IS_Payment is always true or false.
        /// </summary>
        public Nullable<bool> IS_Discount { get; set; }
        public Nullable<double> CurrentAmmount { get; set; }
        public Nullable<bool> IS_Promo { get; set; }
    }
}
