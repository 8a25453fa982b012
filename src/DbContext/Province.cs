/*
 * Province inside a Country, linked by CountryId through EF's naming convention; City refers to it
 * via ProvincesId.
 */
namespace Buisness.Core.DbContext
{
    public partial class Province
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int CountryId { get; set; }
        public bool IsDeleted { get; set; }
    
        public virtual Country Country { get; set; }
    }
}
