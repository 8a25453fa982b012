namespace Buisness.Core.DbContext
{
    public partial class FavtTrip
    {
        public long favt_id { get; set; }
        public long user_id { get; set; }
        public long trip_id { get; set; }
        /// <summary>
        /// Soft-delete flag that lookups must filter on, though removing a favourite deletes the row.
        /// </summary>
        public bool is_delete { get; set; }
    
        public virtual Trip Trip { get; set; }
        public virtual User User { get; set; }
    }
}
