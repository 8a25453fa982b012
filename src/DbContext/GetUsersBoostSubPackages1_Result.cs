/*
 * Describes a user's boost package subscription: package name, trip count, user, payment, discount
 * and promotion flags, and current amount. It has the same shape as
 * GetUsersBoostSubPackages_Result.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetUsersBoostSubPackages1_Result
    {
        public string PackageName { get; set; }
        public Nullable<int> NoTrips { get; set; }
        public string UserName { get; set; }
        public Nullable<long> UserId { get; set; }
        public bool IS_Payment { get; set; }
        /// <summary>
        /// SubscriptionId always has a value, while PackageID and UserId are nullable and may be
        /// absent.
        /// </summary>
        public long SubscriptionId { get; set; }
        public Nullable<long> PackageID { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public Nullable<bool> IS_Discount { get; set; }
        public Nullable<double> CurrentAmmount { get; set; }
        public Nullable<bool> IS_Promo { get; set; }
    }
}
