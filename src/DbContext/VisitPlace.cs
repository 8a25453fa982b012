/*
 * Describes a named place with an image path, an IsDeleted flag and a City reference. The
 * constructor starts both CustomTripRequest collections empty, so they can be filled without null
 * checks.
 */
namespace Buisness.Core.DbContext
{
    using System.Collections.Generic;
    
    public partial class VisitPlace
    {
        public VisitPlace()
        {
            this.CustomTripRequests = new HashSet<CustomTripRequest>();
            this.CustomTripRequests1 = new HashSet<CustomTripRequest>();
        }
    
        public int Id { get; set; }
        public string Place { get; set; }
        public int CityId { get; set; }
        public string img_path { get; set; }
        public bool IsDeleted { get; set; }
    
        public virtual City City { get; set; }
        /// <summary>
        /// These are two separate sets of the same type, so an item added to one is not in the
        /// other.
        /// </summary>
        public virtual ICollection<CustomTripRequest> CustomTripRequests { get; set; }
        public virtual ICollection<CustomTripRequest> CustomTripRequests1 { get; set; }
    }
}
