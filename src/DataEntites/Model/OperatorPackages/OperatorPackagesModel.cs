/*
 * Operator package record: the trip limit, a nullable int Price and Discount, a double
 * CurrentPrice, a nullable IS_Discount flag, the active state, details, a creation date and the
 * modifying user's id.
 */
using System;

namespace DataEntites.Model.OperatorPackages
{
    public class OperatorPackagesModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public int LimitaionTrips { get; set; }
        public int? Price { get; set; }
        public int? Discount { get; set; }
        public double CurrentPrice { get; set; }
        public bool? IS_Discount { get; set; }
        public bool IsActive { get; set; }
        public string Details { get; set; }
        public DateTime CreatedDate { get; set; }
        public long ModifyById { get; set; }
    }
}
