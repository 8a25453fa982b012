/*
 * Holds one tray notification: an id, a title, and a separate notification title and message.
 */
namespace Buisness.Core.DbContext
{
    public partial class NotificationTrayTbl
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string NotificationMessage { get; set; }
        public string NotificationTitle { get; set; }
    }
}
