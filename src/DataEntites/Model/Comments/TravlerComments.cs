/*
 * A comment's text, posted against trip TId.
 */
namespace DataEntites.Model.Comments
{
    public class TravlerComments
    {
        public long TId { get; set; }
        public string Comment { get; set; }
    }
}
