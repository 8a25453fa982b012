/*
 * Pairs a month and a year with the MonthlyTripData for them.
 */
namespace DataEntites.Model.Trip.ReportModel
{
    public class MonthList
    {
        public int month { get; set; }
        public int year { get; set; }
        public MonthlyTripData monthlyTripData { get; set; }
    }
}
