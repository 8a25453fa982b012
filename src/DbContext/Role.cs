/*
 * Role entity, just an Id and a Name.
 */
namespace Buisness.Core.DbContext
{
    public partial class Role
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
