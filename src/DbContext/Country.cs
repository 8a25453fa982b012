/*
 * Country entity with name, flag, code, a nullable DailingCode and flags; Province and
 * CustomTripRequest point to it, but it keeps no collections back.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class Country
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Flag { get; set; }
        public string CountryCode { get; set; }
        public Nullable<int> DailingCode { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
    }
}
