/*
 * Trip row that holds only a long Id and a Title.
 */
namespace DataEntites.Model.AutoTask
{
    public class WeeklyTrips
    {
        public long Id { get; set; }
        public string Title { get; set; }
    }
}
