/*
 * Trip row for an operator: title, times, amount and featured image, with its status both as
 * TripStatusId and as TripStatus text.
 */
using System;

namespace DataEntites.Model
{
    public class OperatorTripStatus
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public long UId { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public double Amount { get; set; }
        public string FeaturesImage { get; set; }
        public int TripStatusId { get; set; }
        public string TripStatus { get; set; }
    }
}
