using Buisness.Core.DbContext;
using Buisness.Core.TripBooking;
using DataEntites.Model.Trip;
using DataEntites.Model.TripBooking;
using System;
using System.Linq;
using Xunit;
using Booking = DataEntites.Model.TripBooking.TripBooking;
using DbBooking = Buisness.Core.DbContext.TripBooking;

namespace BuisnessCore.Tests
{
    public class TripBookingServiceTests : OtherTest
    {
        /// <summary>
        /// Inserts a booking row directly; TotalPrice is persons times 100, whatever the trip's
        /// amount.
        /// </summary>
        private static DbBooking Booked(long tripId, long userId, int persons, bool cancelled = false) =>
            Add(new DbBooking { TId = tripId, UId = userId, NoPersons = persons, TotalPrice = persons * 100, IsCanclled = cancelled, PaymentStatus = "UnPaid", CreatedDate = DateTime.Now });

        [Fact]
        public void AddComplaint_stores_complaints_and_requires_a_subject()
        {
            var s = new TripBookingService();
            Each(true, "Complaint Added", s.AddComplaint(new Complaint { UId = anna.Id, Subject = "Late bus", ComplaintDetails = "Two hours" }), s.AddComplaint(new Complaint { UId = ben.Id, Subject = "No guide", ComplaintDetails = "None" }));
            // A subject made only of a space is refused, so whitespace is expected to count as
            // empty.
            AssertResult(s.AddComplaint(new Complaint { Subject = " ", ComplaintDetails = "x" }), false, "Complaint Subject is required");
            // Only the two accepted complaints are stored, with ModifyById holding the complaining
            // user's id, IsActive True and IsResolved False.
            Assert.Equal($"Late bus {anna.Id} True False,No guide {ben.Id} True False", Rows<Complaint>(x => $"{x.Subject} {x.ModifyById} {x.IsActive} {x.IsResolved}"));
        }

        [Fact]
        public void BookTrip_prices_the_booking_and_tells_traveller_and_operator()
        {
            var fjord = TestData.Promo(olga.Id, "FJORD", 20);
            // The trip costs 100, has a 10% trip discount, and carries FJORD as its promo with the
            // flag on.
            var trip = Trip("Fjord Cruise", 100, setup: t => (t.DiscountPercentage, t.PROMO_ID, t.IS_PROMO_ACTIVE) = (10, fjord.Id, true));
            var s = new TripBookingService();
            const string news = "You have new Booking of Trip Fjord Cruise";
            var first = s.BookTrip(new Booking { TId = trip.Id, UId = anna.Id, NoPersons = 2 }, null);
            Each(true, "Thank you for booking. Your trip has been booked.", first, s.BookTrip(new Booking { TId = trip.Id, UId = ben.Id, NoPersons = 3, Is_Promo = true, PromoCode = "fjordk" }, null));

            // bId is a member of the Data object, read by reflection like the other result fields.
            long id = Get<long>(Get<object>(first, "Data"), "bId");
            // Anna's 2 persons at 100 less 10% give 180. Ben's 3 persons give 300, and the
            // expected 210 fits 30% off, the trip's 10 plus FJORD's 20.
            Assert.Equal($"{id} 180 False UnPaid,{id + 1} 210 True UnPaid", Rows<DbBooking>(x => $"{x.Id} {x.TotalPrice} {x.Is_PromoApplyed} {x.PaymentStatus}"));
            // Each booking adds one notification row, addressed to the operator.
            Assert.Equal($"{olga.Id} Trip Booking/{news},{olga.Id} Trip Booking/{news}", Rows<NotificationHistory>(x => $"{x.UId} {x.Title}/{x.Body}"));
            Assert.Equal($"Trip Booking/{news},Trip Booking/{news}", J(Outside.Pushes.Where(p => p.To == olga.FirebaseToken).Select(p => p.Title + "/" + p.Body)));
            Assert.Contains("Dear Anna Traveller", MailsTo(anna.Email).Single());
            Assert.Contains("Trip Name:Fjord Cruise", MailsTo(ben.Email).Single());
            // The operator's mails come oldest first, so m[0] is Anna's booking and m[1] is Ben's.
            var m = MailsTo(olga.Email);
            Assert.Contains("Traveller: Anna Traveller", m[0]);
            Assert.Contains("Total Price: 180</li><li>Persons: 2</li><li>Promo Applied: False", m[0]);
            Assert.Contains("Total Price: 210</li><li>Persons: 3</li><li>Promo Applied: True", m[1]);
            Assert.All(m, x => Assert.Contains("Payment: UnPaid", x));

            // Anna booking the same trip again is refused before NoPersons matters.
            AssertResult(s.BookTrip(new Booking { TId = trip.Id, UId = anna.Id }, null), false,
                "You have already Booked this Trip! To Rebook please cancel your booking of Trip from Booking Page and re-book this trip again");
            AssertResult(s.BookTrip(new Booking { TId = 9999, UId = anna.Id }, null), false, "Trip not found");
            var quiet = Trip("Quiet Bay", 100);
            // With the pickup folder moved away the booking still succeeds, so a failed mail is
            // expected not to undo it; the next call then sees the booking as a duplicate.
            AssertResult(WithoutMail(() => s.BookTrip(new Booking { TId = quiet.Id, UId = anna.Id, NoPersons = 1 }, null)), true, "Thank you for booking. Your trip has been booked.");
            AssertResult(s.BookTrip(new Booking { TId = quiet.Id, UId = anna.Id, NoPersons = 1 }, null), false,
                "You have already Booked this Trip! To Rebook please cancel your booking of Trip from Booking Page and re-book this trip again");
            // FJORDK belongs to the Fjord trip's promo, so a trip that does not carry it refuses
            // the code.
            AssertResult(s.BookTrip(new Booking { TId = Trip("Other", 50).Id, UId = anna.Id, Is_Promo = true, PromoCode = "FJORDK" }, null), false, "Promo code no valid please try an other");
        }

        [Fact]
        public void Travellers_cancel_bookings_and_page_their_scheduled_trips()
        {
            // Lofoten starts in 5 days and North Cape in 20; Done is complete and Dropped gets
            // cancelled below, so only the first two should appear in the schedule.
            var north = Trip("North Cape", 300, 20);
            var lofoten = Trip("Lofoten", 200, 5);
            var b1 = Booked(north.Id, anna.Id, 2);
            var b2 = Booked(lofoten.Id, anna.Id, 1);
            Booked(Trip("Done", 100, -10, 1).Id, anna.Id, 1);
            var dropped = Booked(Trip("Dropped", 100).Id, anna.Id, 1);
            var bens = Booked(north.Id, ben.Id, 1);
            var s = new TripBookingService();
            AssertResult(s.CanclledTrip(anna.Id, dropped.Id), true, "Trip has been canclled");
            // Ben's booking id passed with Anna's user id is refused, so cancellation checks the
            // owner of the booking.
            AssertResult(s.CanclledTrip(anna.Id, bens.Id), false, "Current Booking is not available");
            // Page 1 of size 1 shows Lofoten, the sooner trip, even though its booking id is
            // higher; the paging part "1,1,2" means size 1, page 1, two pages.
            var page = s.GetScheduledTripsByUserId(anna.Id, 1, 1);
            AssertResult(page, true, "Booked Trip Found");
            Assert.Equal($"{b2.Id} {lofoten.Id} Lofoten Olga Operator Schedule 1 100 UnPaid 1,1,2",
                Show<TravBookings>(page, r => $"{r.BookingId} {r.TripId} {r.TripTitle} {r.OperatorName} {r.TripStatus} {r.NoPersons} {r.TotalPrice} {r.PaymentStatus} ") + Paging(page));
            Assert.Equal($"{b1.Id}", Show<TravBookings>(s.GetScheduledTripsByUserId(anna.Id, 2, 1), r => r.BookingId));
            // Otto has no bookings, but the call still reports IsSuccess true with "No Trip
            // Found".
            AssertResult(s.GetScheduledTripsByUserId(otto.Id, 1, 10), true, "No Trip Found");
        }

        [Fact]
        public void Operator_sees_the_bookings_of_each_current_and_old_trip()
        {
            // Lofoten costs 200 with a 25% discount, so its current amount is expected to be 150.
            var lofoten = Trip("Lofoten", 200, 5, setup: t => t.DiscountPercentage = 25);
            Trip("North Cape", 300, 20);
            var done = Trip("Done", 100, -10, 1);
            var b1 = Booked(lofoten.Id, anna.Id, 2);
            var b2 = Booked(lofoten.Id, ben.Id, 1, cancelled: true);
            var b3 = Booked(done.Id, ben.Id, 1);
            var s = new TripBookingService();
            var current = s.GetOperatorScheduleBookingTrips(olga.Id, 1, 10);
            AssertResult(current, true, "Trip Found");
            // The cancelled booking is still listed, with IsCanclled true. North Cape has no
            // bookings and appears with an empty list; its id is lofoten.Id + 1 by insertion
            // order.
            Assert.Equal($"Lofoten Schedule 200 150 25 {lofoten.Id} [{b1.Id} Anna Traveller False,{b2.Id} Ben Traveller True],North Cape Schedule 300 300 0 {lofoten.Id + 1} []",
                Show<TripModel>(current, t => $"{t.TripBasicInfo.Title} {t.TripStatus} {t.tripPrices.ActualAmount} {t.tripPrices.CurrentAmount} {t.tripPrices.DiscountPercentage} {t.tripPrices.trip_id} [{J(t.Bookings.Select(b => $"{b.Id} {b.Name} {b.IsCanclled}"))}]"));
            // The completed trip is the only old one, and it lists its single booking.
            var old = s.GetOperatorOldBookingTrips(olga.Id, 1, 10);
            AssertResult(old, true, "Trip Found");
            Assert.Equal($"{done.Id} {b3.Id}", Show<TripModel>(old, t => $"{t.TripBasicInfo.Id} {J(t.Bookings.Select(b => b.Id))}"));
            AssertResult(s.GetOperatorOldBookingTrips(otto.Id, 1, 10), true, "No Trip Found");
        }

        [Fact]
        public void UpdateBookingStatus_sets_the_payment_and_mails_the_traveller()
        {
            var trip = Trip("Svalbard", 900);
            var annas = Booked(trip.Id, anna.Id, 1);
            Booked(trip.Id, ben.Id, 1);
            var s = new TripBookingService();
            // Only the booking id and the new payment status are set on the input.
            AssertResult(s.UpdateBookingStatus(new OperatorBookings { Id = annas.Id, PaymentStatus = "Paid" }), true, "Payment status updated sucessfully");
            AssertResult(s.UpdateBookingStatus(new OperatorBookings { Id = 9999 }), false, "Order not found");
            // Ben's booking stays UnPaid.
            Assert.Equal("Paid,UnPaid", Rows<DbBooking>(x => x.PaymentStatus));
            // Anna's mail names her booking id and the new status in bold.
            Assert.Contains($"booking #{annas.Id} is now <b>Paid</b>", MailsTo(anna.Email).Single());
        }
    }
}
