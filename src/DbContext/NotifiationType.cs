/*
 * Pairs a numeric id with a name for one notification type.
 */
namespace Buisness.Core.DbContext
{
    public partial class NotifiationType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
