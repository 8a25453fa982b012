/*
 * Entity for a city under one Province through ProvincesId, with an IsDeleted flag; its Addresses
 * and VisitPlaces collections start empty, not null.
 */
namespace Buisness.Core.DbContext
{
    using System.Collections.Generic;
    
    public class City
    {
        public City()
        {
            this.Addresses = new HashSet<Address>();
            this.VisitPlaces = new HashSet<VisitPlace>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public int ProvincesId { get; set; }
        public bool IsDeleted { get; set; }
    
        public virtual ICollection<Address> Addresses { get; set; }
        public virtual Province Province { get; set; }
        public virtual ICollection<VisitPlace> VisitPlaces { get; set; }
    }
}
