/*
 * Review row joined with its trip title and traveller name and image; TripStar is nullable, unlike
 * Stars in TripReview, so readers must handle null.
 */
using System;

namespace DataEntites.Model.Trip.TripReviewModel
{
    public class OperatorsReviews
    {
        public int Id { get; set; }
        public long TId { get; set; }
        public string TripTitle { get; set; }
        public long UId { get; set; }
        public string TravlerName { get; set; }
        public string TravlerProfileImageUrl { get; set; }
        public string Reviews { get; set; }
        public int? TripStar { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
