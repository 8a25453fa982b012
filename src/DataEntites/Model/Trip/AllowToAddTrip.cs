/*
 * Answer that holds only IsAllow, saying whether a trip may be added.
 */
namespace DataEntites.Model.Trip
{
    public class AllowToAddTrip
    {
        public bool IsAllow { get; set; }
    }
}
