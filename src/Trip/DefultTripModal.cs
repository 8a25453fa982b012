/*
 * Holds only an integer Id, a minimal trip model with no behaviour.
 */
namespace Buisness.Core.Trip
{
    public class DefultTripModal
    {
        public int Id { get; set; }
    }
}
