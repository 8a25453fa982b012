/*
 * File attached to a custom trip request, with type, MIME type, path, time and a deleted flag.
 */
namespace Buisness.Core.DbContext
{
    public partial class CustomTripReqAttachment
    {
        public int Id { get; set; }
        public long ReqId { get; set; }
        public string FileType { get; set; }
        public string MimeType { get; set; }
        public string FilePath { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public bool IsDeleted { get; set; }
    
        /// <summary>
        /// Required; ReqId points at the request's ReferenceId key set in the context, so the two
        /// names differ.
        /// </summary>
        public virtual CustomTripRequest CustomTripRequest { get; set; }
    }
}
