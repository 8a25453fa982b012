/*
 * Notification target row: a user id, a FirebaseToken and a trip title.
 */
namespace DataEntites.Model.AutoTask
{
    public class TwoDayBeforToStartTrips
    {
        public long UserId { get; set; }
        public string FirebaseToken { get; set; }
        public string Title { get; set; }
    }
}
