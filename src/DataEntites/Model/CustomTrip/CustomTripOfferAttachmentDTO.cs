/*
 * Incoming offer attachment: the uploaded HttpPostedFile together with the name, path, type, size
 * and MIME fields recorded about it.
 */
using System;
using System.Web;

namespace DataEntites.Model.CustomTrip
{
    public class CustomTripOfferAttachmentDTO
    {
        /// <summary>
        /// HttpPostedFile has no public constructor and comes only from an ASP.NET request's
        /// uploaded files.
        /// </summary>
        public HttpPostedFile AttachmentFile { get; set; }
        public long OfferId { get; set; }
        public string AttachmentName { get; set; }
        public string AttachmentPath { get; set; }
        public string AttachmentType { get; set; }
        public int AttachmentSize { get; set; }
        public string MimeType { get; set; }
        public DateTime CreatedAt { get; set; }
        public bool IsDeleted { get; set; }
    }
}
