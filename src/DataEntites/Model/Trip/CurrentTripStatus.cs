/*
 * Holds only a trip's StartDateTime.
 */
using System;

namespace DataEntites.Model.Trip
{
    public class CurrentTripStatus
    {
        public DateTime StartDateTime { get; set; }
    }
}
