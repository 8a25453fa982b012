/*
 * Entity row holding an integer Id and a Name.
 */
namespace Buisness.Core.DbContext
{
    public partial class TripStatu
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
