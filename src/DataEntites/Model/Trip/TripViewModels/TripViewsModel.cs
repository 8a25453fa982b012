/*
 * Links a trip's TId, title and status with a UId, TravName and the Dtm timestamp.
 */
using System;

namespace DataEntites.Model.Trip.TripViewModels
{
    public class TripViewsModel
    {
        public long TId { get; set; }
        public string TripTitle { get; set; }
        public string TripStatus { get; set; }
        public long UId { get; set; }
        public string TravName { get; set; }
        public DateTime Dtm { get; set; }
    }
}
