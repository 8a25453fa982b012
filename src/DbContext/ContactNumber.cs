/*
 * Entity holding one ContactNumber1 string for a User through UId, with an optional TypeId linking
 * to Contacttype.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public class ContactNumber
    {
        public int Id { get; set; }
        public string ContactNumber1 { get; set; }
        public Nullable<int> TypeId { get; set; }
        public long UId { get; set; }
    
        public virtual Contacttype Contacttype { get; set; }
        public virtual User User { get; set; }
    }
}
