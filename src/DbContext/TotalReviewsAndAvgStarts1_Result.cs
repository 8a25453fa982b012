/*
 * Holds a review count, which may be null, and a whole-number star average.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TotalReviewsAndAvgStarts1_Result
    {
        public Nullable<int> TotalReviews { get; set; }
        public int AvgStars { get; set; }
    }
}
