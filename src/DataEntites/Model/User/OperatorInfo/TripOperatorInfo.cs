/*
 * Operator profile: business details, contact numbers, verification, reviews with total and
 * average, completed-trip count and recent trips.
 */
using DataEntites.Model.Trip.TripReviewModel;
using System.Collections.Generic;

namespace DataEntites.Model.User.OperatorInfo
{
    public class TripOperatorInfo
    {
        public TripOperatorInfo()
        {
            // Only the recent-trip list starts empty; OperatorReviews stays null until assigned.
            OperatorRecentTrips = new List<OperatorTrips>();
        }

        public long OperatorId { get; set; }
        public string BuisnessName { get; set; }
        public string Address { get; set; }
        /// <summary>Holds User.ContactNumber.</summary>
        public string PhoneNumber { get; set; }
        /// <summary>Holds User.PhoneNumber.</summary>
        public string MobileNumber { get; set; }
        public bool? IsVarified { get; set; }
        public string ProfileImage { get; set; }
        public string Email { get; set; }
        public List<OperatorsReviews> OperatorReviews { get; set; }
        public int TotalReviews { get; set; }
        /// <summary>
        /// An int, so the average rating is held as a whole number.
        /// </summary>
        public int AvgReviews { get; set; }
        public int CompletedTrips { get; set; }
        public List<OperatorTrips> OperatorRecentTrips { get; set; }
    }
}
