/*
 * Trip facilities: text for accommodation, transport and facilities, plus four Have flags, each
 * paired with an Icon_ string.
 */
namespace DataEntites.Model.Trip
{
    public class Facilities
    {
        public long Id { get; set; }
        public string Accommodiation { get; set; }
        public string Transportation { get; set; }
        public string Facalities { get; set; }
        public bool HaveTransport { get; set; }
        public bool HaveAccomodation { get; set; }
        public bool HaveMeals { get; set; }
        public bool HaveFirstAid { get; set; }
        public string Icon_Accomodation { get; set; }
        public string Icon_Meals { get; set; }
        public string Icon_FirstAid { get; set; }
        public string Icon_Transport { get; set; }
    }
}
