/*
 * Saved trip draft of user UId: the trip in TripString, three flags for the facilities, itinerary
 * and images steps, and created and modified times.
 */
using System;

namespace DataEntites.Model.Trip
{
    public class DraftModel
    {
        public int Id { get; set; }
        public long UId { get; set; }
        public string TripString { get; set; }
        public bool IS_FacilitiesDone { get; set; }
        public bool IS_ItnaryPlaneDone { get; set; }
        public bool IS_TripImagesDone { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifyDate { get; set; }
    }
}
