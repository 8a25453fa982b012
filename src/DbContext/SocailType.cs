/*
 * Entity row holding an integer Id and a Name, with no navigation properties.
 */
namespace Buisness.Core.DbContext
{
    public partial class SocailType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
