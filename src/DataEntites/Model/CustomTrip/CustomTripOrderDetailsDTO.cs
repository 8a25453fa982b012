/*
 * Order for request ReqId that ties a participant to an accepted offer. It keeps AcceptedOfferId
 * and AcceptedAmount, order and payment status as strings, a payment reference, a transaction id,
 * and the OrderBy and OrderTo user ids.
 */
using System;

namespace DataEntites.Model.CustomTrip
{
    public class CustomTripOrderDetailsDTO
    {
        public long OrderId { get; set; }
        public long ReqId { get; set; }
        public long ParticipentId { get; set; }
        public long AcceptedOfferId { get; set; }
        public double AcceptedAmount { get; set; }
        public string OrderStatus { get; set; }
        public string PaymentStatus { get; set; }
        public string PaymentRef { get; set; }
        public string TransectionId { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public long OrderBy { get; set; }
        public long OrderTo { get; set; }
    }
}
