/*
 * Completed-trip figures for an e-mail: bookings, views, an int rating, title, duration text and
 * per-person cost.
 */
namespace DataEntites.Model.Trip.EmailModal
{
    public class CompleteTripModal
    {
        public int NumberOfBookings { get; set; }
        public int NumberOfViews { get; set; }
        public int Ratings { get; set; }
        public string Title { get; set; }
        public string Duration { get; set; }
        public double PerPersonCost { get; set; }
    }
}
