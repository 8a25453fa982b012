/*
 * Has the same fields as GetUsersPackages1_Result: LimitaionTrips, UserId and PackageID are
 * nullable, while SubscriptionId and IS_Payment always hold values.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetUsersPackages_Result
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
