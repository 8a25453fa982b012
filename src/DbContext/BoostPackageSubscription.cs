/*
 * Entity for one user's purchase of a BoostPackage, held through BoostPackageId and UId, with a
 * RemningBoostTrips counter, nullable payment, active, deleted, discount and promo flags, and
 * nullable TotalAmmount and CurrentAmmount.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public class BoostPackageSubscription
    {
        public long Id { get; set; }
        public long BoostPackageId { get; set; }
        public long UId { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        /// <summary>
        /// Not nullable, so a new object holds 0 until it is set.
        /// </summary>
        public int RemningBoostTrips { get; set; }
        public Nullable<bool> IS_Payment { get; set; }
        public Nullable<bool> IS_Active { get; set; }
        public Nullable<bool> IS_Delted { get; set; }
        public Nullable<long> ModifyById { get; set; }
        public Nullable<double> TotalAmmount { get; set; }
        public Nullable<double> CurrentAmmount { get; set; }
        public Nullable<bool> IS_Discount { get; set; }
        public Nullable<bool> IS_Promo { get; set; }
    
        public virtual BoostPackage BoostPackage { get; set; }
        public virtual User User { get; set; }
    }
}
