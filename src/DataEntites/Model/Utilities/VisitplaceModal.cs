/*
 * Visit place with its name, CityId and image path.
 */
namespace DataEntites.Model.Utilities
{
    public class VisitplaceModal
    {
        public int Id { get; set; }
        public string VisitPlace { get; set; }
        public int CityId { get; set; }
        public string ImgPath { get; set; }
    }
}
