/*
 * Image library entity with path, MIME type, name and size, and no navigation properties.
 */
namespace Buisness.Core.DbContext
{
    public partial class ImageLibarary
    {
        public int Id { get; set; }
        public string ImagePath { get; set; }
        public string MimeType { get; set; }
        public string Name { get; set; }
        public int Size { get; set; }
    }
}
