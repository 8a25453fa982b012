/*
 * Province row: an int Id, a name and the CountryId it is listed under.
 */
namespace DataEntites.Model.Address
{
    public class ProvinceDataModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int CountryId { get; set; }
    }
}
