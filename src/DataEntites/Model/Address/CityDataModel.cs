/*
 * City row: an int Id, a name and the ProvinceId the city is listed under.
 */
namespace DataEntites.Model.Address
{
    public class CityDataModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ProvinceId { get; set; }
    }
}
