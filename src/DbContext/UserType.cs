/*
 * Pairs an int Id with a Name and has no related objects.
 */
namespace Buisness.Core.DbContext
{
    public partial class UserType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
