/*
 * Carries summary figures for one trip: booking, view and rating counts as ints, title, duration
 * text and a per-person cost as a double.
 */
namespace Buisness.Core.DbContext
{
  /// <summary>
  /// Same shape as Get_Complete_Trip_Report_Result.
  /// </summary>
  public class Get_Complete_Trip_Report1_Result
    {
        public int NumberOfBookings { get; set; }
        public int NumberOfViews { get; set; }
        public int Ratings { get; set; }
        public string Title { get; set; }
        public string Duration { get; set; }
        public double PerPersonCost { get; set; }
    }
}
