/*
 * The unpaged form of the boost subscription shape, with total and remaining boost trips as plain
 * ints; nothing here keeps RemningBoostTrips at or below TotalBoostTrips.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetBoostPackageSubscriptonById_Result
    {
        public string Title { get; set; }
        public int TotalBoostTrips { get; set; }
        public long Id { get; set; }
        public long UId { get; set; }
        public int RemningBoostTrips { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public bool IS_Active { get; set; }
        public string BoostCode { get; set; }
        public bool IS_Payment { get; set; }
    }
}
