/*
 * Visit place with city, country and province ids, country name, an image path, a partial name
 * field and a trips count.
 */
namespace DataEntites.Model.VistPlace
{
    public class VistPlaces
    {
        public int Id { get; set; }
        public int trips { get; set; }
        public string VistPlace { get; set; }
        public int CityId { get; set; }
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        public int ProviceId { get; set; }
        public string PartialVisitPlace { get; set; }
        public string ImgPath { get; set; }
    }
}
