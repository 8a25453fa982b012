namespace Buisness.Core.DbContext
{
    using System;
    
    /// <summary>
    /// Has no key of its own to a User, only a User navigation: its Id is the Id of its User, so a
    /// user has at most one address.
    /// </summary>
    public class Address
    {
        public long Id { get; set; }
        public string ResidentialAddress { get; set; }
        public string PermentAddress { get; set; }
        public Nullable<int> CityId { get; set; }
    
        public virtual City City { get; set; }
        public virtual User User { get; set; }
    }
}
