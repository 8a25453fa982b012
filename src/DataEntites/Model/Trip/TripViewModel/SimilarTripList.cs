/*
 * Minimal trip entry of Id, Title and FeaturesImage, nothing more.
 */
namespace DataEntites.Model.Trip.TripViewModel
{
    public class SimilarTripList
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string FeaturesImage { get; set; }
    }
}
