/*
 * Incoming request attachment: the uploaded HttpPostedFile, the ReferenceId it belongs to, and the
 * name, path, type, size, MIME and timestamp fields recorded about it.
 */
using System;
using System.Web;

namespace DataEntites.Model.CustomTrip
{
    public class CustomTripReqAttachmentDTO
    {
        /// <summary>
        /// HttpPostedFile has no public constructor and comes only from an ASP.NET request's
        /// uploaded files.
        /// </summary>
        public HttpPostedFile AttachmentFile { get; set; }
        public int Id { get; set; }
        public long ReferenceId { get; set; }
        public string AttachmentName { get; set; }
        public string AttachmentPath { get; set; }
        public string AttachmentType { get; set; }
        public int AttachmentSize { get; set; }
        public string MimeType { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public bool IsDeleted { get; set; }
    }
}
