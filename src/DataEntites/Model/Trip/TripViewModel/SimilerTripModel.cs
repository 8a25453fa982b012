/*
 * One full TripModel with a list of SimilarTripList entries; the list starts empty while
 * SingleTrip stays null until set.
 */
using System.Collections.Generic;

namespace DataEntites.Model.Trip.TripViewModel
{
    public class SimilerTripModel
    {
        public SimilerTripModel()
        {
            SimilartripsList = new List<SimilarTripList>();
        }

        public TripModel SingleTrip { get; set; }
        public List<SimilarTripList> SimilartripsList { get; set; }
    }
}
