/*
 * Holds a nullable total of reviews and an int average star value.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TotalReviewsAndAvgStarts_BY_TId_Result
    {
        public Nullable<int> TotalReviews { get; set; }
        public int AvgStars { get; set; }
    }
}
