/*
 * Trip search criteria; every field but Title is a value type, so an unset one reads as 0 or
 * DateTime.MinValue, indistinguishable from a real value.
 */
using System;

namespace DataEntites.Model.Trip.TripSearch
{
    public class TripFilter
    {
        public int FromId { get; set; }
        public int ToId { get; set; }
        public int cat_Id { get; set; }
        public DateTime StartDate { get; set; }
        public string Title { get; set; }
        public double MinAmount { get; set; }
        public double MaxAmount { get; set; }
    }
}
