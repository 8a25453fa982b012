/*
 * Holds a nullable total review count and a star average stored as an int.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TotalReviewsAndAvgStarts_BY_TId1_Result
    {
        public Nullable<int> TotalReviews { get; set; }
        public int AvgStars { get; set; }
    }
}
