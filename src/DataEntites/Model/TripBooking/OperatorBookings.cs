/*
 * One booking with the booker's contact details, party size, total price and payment status;
 * IsCanclled is nullable, so null is a third state besides true and false.
 */
using System;

namespace DataEntites.Model.TripBooking
{
    public class OperatorBookings
    {
        public long Id { get; set; }
        public long UId { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public int NoPersons { get; set; }
        public double TotalPrice { get; set; }
        public string PaymentStatus { get; set; }
        public bool? IsCanclled { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
