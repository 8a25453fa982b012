/*
 * Holds one image record: its int id, its URL and a trip id that may be null.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class Get_TripImage_By_TripId_Result
    {
        public int Id { get; set; }
        public string ImageUrl { get; set; }
        public Nullable<long> TripId { get; set; }
    }
}
