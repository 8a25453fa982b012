/*
 * Country row. The example adds one with only Name and CountryCode, leaving Flag null and the
 * nullable DailingCode, IsActive and IsDeleted unset.
 */
namespace DataEntites.Model.Address
{
    public class CountryDataModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Flag { get; set; }
        public string CountryCode { get; set; }
        public int? DailingCode { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsDeleted { get; set; }
    }
}
