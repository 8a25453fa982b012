/*
 * Groups trip lists by status next to a list of top-reviewed trips.
 */
using System.Collections.Generic;

namespace DataEntites.Model.Trip
{
    public class TotalTripsModal
    {
        public TotalTripsModal()
        {
            // Only TopReviews is created here; the five status lists start null until assigned, so
            // a foreach over an unset one throws NullReferenceException.
            TopReviews = new List<TripModel>();
        }

        public List<TripModel> CompleteTrips { get; set; }
        public List<TripModel> InProgressTrips { get; set; }
        public List<TripModel> Schedule { get; set; }
        public List<TripModel> Hold { get; set; }
        public List<TripModel> Cancel { get; set; }
        public List<TripModel> TopReviews { get; set; }
    }
}
