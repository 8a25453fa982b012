/*
 * Social link of user UId: an int TypeId and its Url.
 */
namespace DataEntites.Model.Operators
{
    public class UsersSocialLinks
    {
        public int TypeId { get; set; }
        public long UId { get; set; }
        public string Url { get; set; }
    }
}
