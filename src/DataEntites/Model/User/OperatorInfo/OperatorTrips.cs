/*
 * Trip reduced to Id and Title, used for TripOperatorInfo's recent-trip list.
 */
namespace DataEntites.Model.User.OperatorInfo
{
    public class OperatorTrips
    {
        public long Id { get; set; }
        public string Title { get; set; }
    }
}
