/*
 * Operator summary: a Users row for basic info, an int average star count, nullable review and
 * trip totals, and the scheduled trips as TripModel objects.
 */
using DataEntites.Model.Admin.User;
using DataEntites.Model.Trip;
using System.Collections.Generic;

namespace DataEntites.Model.Admin.Operator
{
    public class AllOperatorModel
    {
        public Users BasicInfo { get; set; }
        public int AvgStars { get; set; }
        public int? TotalRevews { get; set; }
        public int? TotalTrips { get; set; }
        public List<TripModel> ScheduleTrips { get; set; }
    }
}
