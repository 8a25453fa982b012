/*
 * Compact trip summary of title, route ends and names, start time, duration, price and image;
 * FromId and ToId are long here, while TripBasicInfo uses int.
 */
using System;

namespace DataEntites.Model.Trip.TripComparsion
{
    public class TripComparison
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public long FromId { get; set; }
        public long ToId { get; set; }
        public string FromPlaceName { get; set; }
        public string ToPlaceName { get; set; }
        public DateTime StartDateTime { get; set; }
        public string Duration { get; set; }
        public double Amount { get; set; }
        public string FeaturesImage { get; set; }
    }
}
