/*
 * Aggregates one trip's basic info, prices, facilities, itinerary, images, reviews and bookings
 * with favourite, rating and boost fields.
 */
using DataEntites.Model.Trip.TripPrice;
using DataEntites.Model.Trip.TripReviewModel;
using DataEntites.Model.TripBooking;
using System.Collections.Generic;

namespace DataEntites.Model.Trip
{
    public class TripModel
    {
        public TripModel()
        {
            // Prices, facilities, images and itinerary start non-null; TripBasicInfo, TripReviews
            // and Bookings stay null until assigned.
            tripPrices = new TripPrices();
            Faclities = new Facilities();
            TripImages = new List<TripImages>();
            IternaryPlan = new List<IternaryPlan>();
        }

        public TripBasicInfo TripBasicInfo { get; set; }
        public TripPrices tripPrices { get; set; }
        public Facilities Faclities { get; set; }
        public List<IternaryPlan> IternaryPlan { get; set; }
        public List<TripImages> TripImages { get; set; }
        public List<OperatorsReviews> TripReviews { get; set; }
        public List<OperatorBookings> Bookings { get; set; }
        /// <summary>
        /// Nullable and separate from TripBasicInfo.IsBoost, a plain bool; nothing here keeps the
        /// two in step.
        /// </summary>
        public bool? IsBoost { get; set; }
        public long Boost_Code { get; set; }
        public string TripStatus { get; set; }
        public bool IsMyFavt { get; set; }
        /// <summary>
        /// An int, so the average star rating is held as a whole number.
        /// </summary>
        public int AvgStars { get; set; }
        public int? TotalRevews { get; set; }
    }
}
