/*
 * Operator-side view of a review: trip, traveller, text, a nullable Stars, comment, bool Status
 * and creation date.
 */
using System;

namespace DataEntites.Model.Trip.OperatorReviews
{
    public class OperatorTripReviews
    {
        public int Id { get; set; }
        public long TId { get; set; }
        public long UId { get; set; }
        public string TravlerName { get; set; }
        public string Reviews { get; set; }
        public int? Stars { get; set; }
        public string Comment { get; set; }
        public bool Status { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
