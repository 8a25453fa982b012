/*
 * Holds one record pairing a Trip with a User, plus a numeric Id and a creation time that may be
 * null.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TripView
    {
        public long Id { get; set; }
        public long TId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public long UId { get; set; }
    
        public virtual Trip Trip { get; set; }
        public virtual User User { get; set; }
    }
}
