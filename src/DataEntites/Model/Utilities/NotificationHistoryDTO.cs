/*
 * Notification record carrying the NotificationHistory entity's five fields plus nullable paging
 * fields for returning pages of them.
 */
using System;

namespace DataEntites.Model.Utilities
{
    public class NotificationHistoryDTO
    {
        public long Id { get; set; }
        public long UId { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public DateTime CreatedDate { get; set; }
        public int? PageSize { get; set; }
        public int? PageNo { get; set; }
        public int? TotalPage { get; set; }
    }
}
