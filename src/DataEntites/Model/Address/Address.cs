/*
 * Address with a double Id and two address strings.
 */
namespace DataEntites.Model.Address
{
    public class Address
    {
        public double Id { get; set; }
        public string PermentAddress { get; set; }
        public string StreetAddress { get; set; }
    }
}
