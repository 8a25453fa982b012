/*
 * Entity for one image URL on a Trip, with an active flag. TripId, the timestamps and MofifyBy are
 * all nullable, so a row can exist without any of them.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TripImage
    {
        public int Id { get; set; }
        public Nullable<long> TripId { get; set; }
        public string ImageUrl { get; set; }
        public bool IsActive { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifyDate { get; set; }
        public Nullable<long> MofifyBy { get; set; }
    
        public virtual Trip Trip { get; set; }
    }
}
