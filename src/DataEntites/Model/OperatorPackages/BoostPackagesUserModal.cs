/*
 * Boost subscription row of a user, with paging fields, the BoostCode, total and remaining boost
 * trips as plain ints, and the IS_Active and IS_Payment flags.
 */
using System;

namespace DataEntites.Model.OperatorPackages
{
    public class BoostPackagesUserModal
    {
        public int? PageSize { get; set; }
        public int? PageNo { get; set; }
        public int? TotalPage { get; set; }
        public long Id { get; set; }
        public long UId { get; set; }
        public string Title { get; set; }
        public string BoostCode { get; set; }
        public int TotalBoostTrips { get; set; }
        public int RemningBoostTrips { get; set; }
        public bool IS_Active { get; set; }
        public bool IS_Payment { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
