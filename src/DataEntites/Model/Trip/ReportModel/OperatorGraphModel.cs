/*
 * Report row pairing an Id and CreatedDate with a non-nullable TotalBookings count for graphing.
 */
using System;

namespace DataEntites.Model.Trip.ReportModel
{
    public class OperatorGraphModel
    {
        public long Id { get; set; }
        public DateTime CreatedDate { get; set; }
        public int TotalBookings { get; set; }
    }
}
