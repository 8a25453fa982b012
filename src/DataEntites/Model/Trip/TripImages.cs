/*
 * One image of a trip with an active flag and audit fields; TripId is nullable, so an image may
 * name no trip.
 */
using System;

namespace DataEntites.Model.Trip
{
    public class TripImages
    {
        public int Id { get; set; }
        public long? TripId { get; set; }
        public string ImageUrl { get; set; }
        public bool IsActive { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        public long? ModifybyId { get; set; }
    }
}
