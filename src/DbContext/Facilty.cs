/*
 * Facility details for one trip: text fields, four Have flags each with a matching icon string,
 * and a free-form FacalitiesList.
 */
namespace Buisness.Core.DbContext
{
    public partial class Facilty
    {
        public long Id { get; set; }
        public long TripId { get; set; }
        public string Accommodation { get; set; }
        public string Transportation { get; set; }
        public string FacalitiesList { get; set; }
        public bool HaveTransport { get; set; }
        public bool HaveAccomodation { get; set; }
        public bool HaveMeals { get; set; }
        public bool HaveFirstAid { get; set; }
        public string Icon_Accomodation { get; set; }
        public string Icon_Meals { get; set; }
        public string Icon_FirstAid { get; set; }
        public string Icon_Transport { get; set; }
    
        /// <summary>
        /// No fluent mapping covers this class; EF's naming convention pairs TripId with this
        /// navigation, and the non-nullable TripId makes the link required.
        /// </summary>
        public virtual Trip Trip { get; set; }
    }
}
