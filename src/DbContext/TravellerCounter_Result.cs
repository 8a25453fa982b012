/*
 * Holds four totals, for operators, trips, travellers and reviews; each is a nullable int, so any
 * of them may come back empty.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TravellerCounter_Result
    {
        public Nullable<int> TotalOperators { get; set; }
        public Nullable<int> TotalTrips { get; set; }
        public Nullable<int> TotalTravellers { get; set; }
        public Nullable<int> TotalReviews { get; set; }
    }
}
