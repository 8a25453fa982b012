/*
 * Stored offer attachment as read back: id, offer id, file type, MIME type, path, creation time
 * and deleted flag.
 */
using System;

namespace DataEntites.Model.CustomTrip
{
    public class CustomTripOfferAttachmentDetailsDTO
    {
        public int Id { get; set; }
        public long OfferId { get; set; }
        public string FileType { get; set; }
        public string MimeType { get; set; }
        public string FilePath { get; set; }
        public DateTime CreatedAt { get; set; }
        public bool IsDeleted { get; set; }
    }
}
