/*
 * Wraps a single image string; the class has no other field.
 */
namespace DataEntites.Model.Trip
{
    public class TripTempImagesList
    {
        public string ImageString { get; set; }
    }
}
