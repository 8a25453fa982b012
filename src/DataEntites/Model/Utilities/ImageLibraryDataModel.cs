/*
 * Library image record with path, size, MIME type and name, the same five fields as the
 * ImageLibarary entity.
 */
namespace DataEntites.Model.Utilities
{
    public class ImageLibraryDataModel
    {
        public int Id { get; set; }
        public string ImagePath { get; set; }
        public int Size { get; set; }
        public string MimeType { get; set; }
        public string Name { get; set; }
    }
}
