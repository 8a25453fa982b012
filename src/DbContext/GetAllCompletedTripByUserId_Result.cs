/*
 * Carries a trip's title and id, an active flag that may be null, and the name of the trip's
 * status.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetAllCompletedTripByUserId_Result
    {
        public string Title { get; set; }
        public long Id { get; set; }
        public Nullable<bool> IsAcive { get; set; }
        public string StatusName { get; set; }
    }
}
