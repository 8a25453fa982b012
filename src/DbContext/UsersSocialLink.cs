/*
 * Stores one Url for a User, tagged with an int TypeId and linked to a SocailType object.
 */
namespace Buisness.Core.DbContext
{
    public partial class UsersSocialLink
    {
        public long Id { get; set; }
        public int TypeId { get; set; }
        public string Url { get; set; }
        public long UId { get; set; }
    
        public virtual SocailType SocailType { get; set; }
        public virtual User User { get; set; }
    }
}
