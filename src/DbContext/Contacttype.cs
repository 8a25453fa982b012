/*
 * Contact type entity holding only Id and its ContactNumbers.
 */
namespace Buisness.Core.DbContext
{
    using System.Collections.Generic;
    
    public partial class Contacttype
    {
        public Contacttype()
        {
            // Starts as an empty set so adding numbers never meets null; ContactNumber.TypeId
            // links here optionally.
            this.ContactNumbers = new HashSet<ContactNumber>();
        }
    
        public int Id { get; set; }
    
        public virtual ICollection<ContactNumber> ContactNumbers { get; set; }
    }
}
