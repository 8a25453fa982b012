/*
 * One review with star count, text, a status flag and a comment, tied to TId, UId and OperatorId.
 */
namespace DataEntites.Model.Trip
{
    public class TripReview
    {
        public int Id { get; set; }
        public long TId { get; set; }
        public long UId { get; set; }
        public long OperatorId { get; set; }
        public string Reviews { get; set; }
        public int Stars { get; set; }
        public bool Status { get; set; }
        public string Comment { get; set; }
    }
}
