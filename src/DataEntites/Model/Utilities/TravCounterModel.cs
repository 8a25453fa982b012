/*
 * Totals of operators, trips, travellers and reviews; each is nullable rather than defaulting to
 * zero.
 */
namespace DataEntites.Model.Utilities
{
    public class TravCounterModel
    {
        public int? TotalOperators { get; set; }
        public int? TotalTrips { get; set; }
        public int? TotalTravellers { get; set; }
        public int? TotalReviews { get; set; }
    }
}
