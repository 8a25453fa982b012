/*
 * Pairs each booking's trip, operator, start time, party size, price and payment status with
 * nullable paging fields, so page data can travel on the rows themselves.
 */
using System;

namespace DataEntites.Model.TripBooking
{
    /// <summary>One row of a traveller's booked trips (Get_Travlers_Booked_Trip).</summary>
    public class TravBookings
    {
        public int? PageSize { get; set; }
        public int? PageNo { get; set; }
        public int? TotalPage { get; set; }
        public long BookingId { get; set; }
        public long TripId { get; set; }
        public string TripTitle { get; set; }
        public string OperatorName { get; set; }
        /// <summary>
        /// Non-nullable; an unset start time reads as DateTime.MinValue.
        /// </summary>
        public DateTime StartDateTime { get; set; }
        public string TripStatus { get; set; }
        public int NoPersons { get; set; }
        public double TotalPrice { get; set; }
        public string PaymentStatus { get; set; }
        public DateTime BookedDate { get; set; }
    }
}
