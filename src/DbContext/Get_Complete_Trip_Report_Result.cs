/*
 * Carries one trip's booking, view and rating counts, title, duration text and per-person cost,
 * with no behavior.
 */
namespace Buisness.Core.DbContext
{
   public class Get_Complete_Trip_Report_Result
    {
        public int NumberOfBookings { get; set; }
        public int NumberOfViews { get; set; }
        public int Ratings { get; set; }
        public string Title { get; set; }
        public string Duration { get; set; }
        public double PerPersonCost { get; set; }
    }
}
