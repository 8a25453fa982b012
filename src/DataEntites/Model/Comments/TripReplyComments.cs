/*
 * Reply text for the comment whose id is CommentId.
 */
namespace DataEntites.Model.Comments
{
    public class TripReplyComments
    {
        public long CommentId { get; set; }
        public string ReplyComments { get; set; }
    }
}
