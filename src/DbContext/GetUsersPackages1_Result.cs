/*
 * Describes a user's package subscription: package name, trip limit, user, payment flag, ids and
 * creation date. Its fields are identical to GetUsersPackages_Result.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetUsersPackages1_Result
    {
        public string PackageName { get; set; }
        public Nullable<int> LimitaionTrips { get; set; }
        public string UserName { get; set; }
        public Nullable<long> UserId { get; set; }
        public bool IS_Payment { get; set; }
        public long SubscriptionId { get; set; }
        public Nullable<long> PackageID { get; set; }
        public System.DateTime CreatedDate { get; set; }
    }
}
