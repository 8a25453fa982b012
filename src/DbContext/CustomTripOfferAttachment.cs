/*
 * File attached to a custom trip offer, with type, MIME type, path, time and a deleted flag.
 */
namespace Buisness.Core.DbContext
{
    public partial class CustomTripOfferAttachment
    {
        public int Id { get; set; }
        public long OfferId { get; set; }
        public string FileType { get; set; }
        public string MimeType { get; set; }
        public string FilePath { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public bool IsDeleted { get; set; }
    
        /// <summary>
        /// Required; OfferId points at the offer's OfferId key set in the context.
        /// </summary>
        public virtual CustomTripOffer CustomTripOffer { get; set; }
    }
}
