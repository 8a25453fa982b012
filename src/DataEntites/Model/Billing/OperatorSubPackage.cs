/*
 * Two procedures share this row type, so each fills only its own columns and SpRepository leaves
 * the rest at their defaults. The nullable fields therefore read null for whichever procedure does
 * not return them, while the non-nullable ones read zero, false or DateTime.MinValue.
 */
using System;

namespace DataEntites.Model.Billing
{
    /// <summary>Row of GetUsersPackages (LimitaionTrips) and of GetUsersBoostSubPackages (NoTrips, IS_Discount, CurrentAmmount, IS_Promo).</summary>
    public class OperatorSubPackage
    {
        public long SubscriptionId { get; set; }
        public long? PackageID { get; set; }
        public string PackageName { get; set; }
        public long? UserId { get; set; }
        public string UserName { get; set; }
        public bool IS_Payment { get; set; }
        public DateTime CreatedDate { get; set; }
        public int? LimitaionTrips { get; set; }
        public int? NoTrips { get; set; }
        public bool? IS_Discount { get; set; }
        public double? CurrentAmmount { get; set; }
        public bool? IS_Promo { get; set; }
    }
}
