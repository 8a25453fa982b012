namespace Buisness.Core.DbContext
{
    public partial class FavtTrip
    {
        public long favt_id { get; set; }
        public long user_id { get; set; }
        public long trip_id { get; set; }
        /// <summary>
        /// Soft-delete flag: removing a favourite only sets it, so lookups must filter on it.
        /// </summary>
        public bool is_delete { get; set; }
    
        public virtual Trip Trip { get; set; }
        public virtual User User { get; set; }
    }
}
