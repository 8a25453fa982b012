/*
 * Fields for one trip booking: TId and UId, party size and children, promo use, contact details
 * and a cancellation choice; SelectedCancelOption is nullable, so none may be chosen.
 */
namespace DataEntites.Model.TripBooking
{
    public class TripBooking
    {
        public long TId { get; set; }
        public long UId { get; set; }
        public int NoPersons { get; set; }
        public bool Is_Promo { get; set; }
        public string PromoCode { get; set; }
        public long ModifyById { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string EmergencyContact { get; set; }
        public bool IsBookForMySelf { get; set; }
        public int Childrens { get; set; }
        public int? SelectedCancelOption { get; set; }
    }
}
