/*
 * Trip category option as an Id and Name pair.
 */
namespace DataEntites.Model.Utilities
{
    public class TripCategoresModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
