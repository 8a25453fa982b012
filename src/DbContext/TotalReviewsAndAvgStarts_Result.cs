/*
 * Holds a review count that may be null, with an integer star average.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TotalReviewsAndAvgStarts_Result
    {
        public Nullable<int> TotalReviews { get; set; }
        public int AvgStars { get; set; }
    }
}
