/*
 * Describes a boost package subscription: title, total and remaining boost trips, active and
 * payment flags, and code. It also has nullable paging fields PageSize, TotalPage and PageNo,
 * which GetBoostPackageSubscriptonById_Result lacks.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetBoostPackageSubscriptonById1_Result
    {
        public Nullable<int> PageSize { get; set; }
        public Nullable<int> TotalPage { get; set; }
        public Nullable<int> PageNo { get; set; }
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
