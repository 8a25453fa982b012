/*
 * Nullable review total and an average star rating held as a whole number.
 */
namespace DataEntites.Model.Trip.TripReviewModel
{
    public class ReviewsCount
    {
        public int? TotalReviews { get; set; }
        public int AvgStars { get; set; }
    }
}
