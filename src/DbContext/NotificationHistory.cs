/*
 * Notification title, body and time for a UId, which no mapped relationship ties to User.
 */
namespace Buisness.Core.DbContext
{
    public partial class NotificationHistory
    {
        public long Id { get; set; }
        public long UId { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public System.DateTime CreatedDate { get; set; }
    }
}
