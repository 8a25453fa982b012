/*
 * Tests the scheduled trip jobs: the status update by start date, the weekly push counting
 * upcoming trips, and the reminder two days before a booked trip. Trips are created relative to
 * today by the Trip helper. A random tag is added to titles and push tokens, so mails and pushes
 * can be narrowed to this test's rows. Results are read back through CurrentStatuses, which needs
 * exactly one active status row per trip, and Logged, which renders the notification history.
 */
using Buisness.Core.AutoTask;
using Buisness.Core.DbContext;
using System;
using System.Linq;
using Xunit;

namespace BuisnessCore.Tests
{
    public class AutoTaskServiceTests : ServiceTest
    {
        private readonly User operatorUser;
        private readonly VisitPlace from;
        private readonly VisitPlace to;
        /// <summary>
        /// Eight hex characters from a new GUID. xUnit builds a new instance for each test, so
        /// every test gets its own tag.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        public AutoTaskServiceTests()
        {
            operatorUser = TestData.User(TestData.Operator, "Olga Operator", "olga-" + tag);
            from = TestData.Place("Oslo");
            to = TestData.Place("Tromso");
        }

        /// <summary>
        /// The start is given in days from today, and the status defaults to 3. The optional setup
        /// lets a test alter the trip, as the inactive trips do by clearing IsActive.
        /// </summary>
        private Trip Trip(string title, int startInDays, int statusId = 3, Action<Trip> setup = null) =>
            TestData.Trip(operatorUser.Id, from, to, title + " " + tag, 300, startInDays, statusId, setup);

        private static void Book(Trip trip, User traveller, bool cancelled = false)
        {
            using (var db = new SelriRixEntities())
            {
                // Books one person at the trip's amount, marked paid. The cancelled flag lets a
                // test add a booking that the reminders must skip.
                db.TripBookings.Add(new TripBooking { TId = trip.Id, UId = traveller.Id, NoPersons = 1, TotalPrice = trip.Amount, IsCanclled = cancelled, IsActive = true, CreatedDate = DateTime.Now, ModifyDate = DateTime.Now, ModifyById = traveller.Id, PaymentStatus = "Paid", Name = traveller.FullName });
                db.SaveChanges();
            }
        }

        private static int[] CurrentStatuses(params Trip[] trips)
        {
            using (var db = new SelriRixEntities())
            {
                // Single fails if a trip has no active status row or more than one.
                return trips.Select(t => db.TripCurrentStatus.Where(s => s.TripId == t.Id && s.IsAcive == true).Select(s => s.TripStatusId).Single()).ToArray();
            }
        }

        private string[] Logged()
        {
            using (var db = new SelriRixEntities())
            {
                // Joins each notification to its user's full name and sorts the lines. The whole
                // table is read, without filtering by tag.
                return db.NotificationHistories.ToList().Select(n => db.Users.Find(n.UId).FullName + ": " + n.Title + " / " + n.Body).OrderBy(x => x).ToArray();
            }
        }

        [Fact]
        public void UpdateStatus_starts_todays_trips_and_completes_ended_ones_with_a_report_mail()
        {
            IAutoTask service = new AutoTaskService();
            // With no trips, the job reports "No Trip Updated"; once trips exist, it reports
            // "Updated".
            AssertResult(service.UpdateStatus(), true, "No Trip Updated");

            var today = Trip("Today", 0);
            var ended = Trip("Ended", -6, 2);
            var endedScheduled = Trip("Late", -7);
            var hold = Trip("Hold", -6, 4);
            var later = Trip("Later", 5);
            var inactive = Trip("Inactive", 0, 3, t => t.IsActive = false);
            Book(ended, TestData.User(TestData.Traveller, "Tia"));
            Book(ended, TestData.User(TestData.Traveller, "Tom"));

            AssertResult(new AutoTaskService().UpdateStatus(), true, "Updated");
            // Today's trip in status 3 moves to 2, and both past trips, in 2 and 3, move to 1. The
            // trip in 4, the trip five days ahead and the inactive trip keep their statuses.
            Assert.Equal(new[] { 2, 1, 1, 4, 3, 3 }, CurrentStatuses(today, ended, endedScheduled, hold, later, inactive));
            // One report mail is expected per trip moved to 1, each stating its booking count: 2
            // for Ended and 0 for Late.
            var mails = MailsTo("trip.reports@mail.example").Where(m => m.Contains(tag)).ToList();
            Assert.Equal(2, mails.Count);
            Assert.Contains("Trip completed: Ended " + tag, mails.Single(m => m.Contains("Ended " + tag)));
            Assert.Contains("Bookings: 2", mails.Single(m => m.Contains("Ended " + tag)));
            Assert.Contains("Bookings: 0", mails.Single(m => m.Contains("Late " + tag)));
        }

        [Fact]
        public void SendWeeklyTripsNotifications_tells_each_traveller_with_a_token_how_many_trips_start_this_week()
        {
            Trip("Soon", 2);
            Trip("Next week", 6);
            Trip("Far", 12);
            Trip("Held", 3, 4);
            Trip("Hidden", 4, 3, t => t.IsActive = false);
            TestData.User(TestData.Traveller, "Tia", "tia-" + tag);
            TestData.User(TestData.Traveller, "Tom", "tom-" + tag);
            TestData.User(TestData.Traveller, "Tess");

            new AutoTaskService().SendWeeklyTripsNotifications();

            // The trips at 2 and 6 days count. The one at 12 days, the one in status 4 and the
            // inactive one do not, which gives 2.
            const string message = "There is 2 upcoming trips waiting you.";
            // Only travellers created with a token, the third argument, get a push addressed to
            // that token. Tess has none and gets neither a push nor a log entry.
            Assert.Equal(new[] { "tia-", "tom-" }.Select(x => x + tag + " Upcoming Trips: " + message), Outside.Pushes.Where(p => p.To.EndsWith(tag)).Select(p => p.To + " " + p.Title + ": " + p.Body).OrderBy(x => x));
            Assert.Equal(new[] { "Tia: ", "Tom: " }.Select(x => x + "Upcoming Trips / " + message), Logged());
        }

        [Fact]
        public void SendTwoDayBeforNotfication_reminds_each_traveller_booked_on_a_trip_starting_in_two_days()
        {
            var soon = Trip("Soon", 2);
            var alsoSoon = Trip("Also soon", 2);
            var cancelled = Trip("Called off", 2, 5);
            var later = Trip("Later", 3);
            var tia = TestData.User(TestData.Traveller, "Tia", "tia-" + tag);
            var tom = TestData.User(TestData.Traveller, "Tom", "tom-" + tag);
            var tess = TestData.User(TestData.Traveller, "Tess", "tess-" + tag);
            Book(soon, tia);
            Book(alsoSoon, tia);
            Book(soon, tom);
            Book(soon, tess, cancelled: true);
            Book(cancelled, tess);
            Book(later, tess);

            new AutoTaskService().SendTwoDayBeforNotfication();

            // Tia is booked on both trips starting in two days and Tom on one. Tess's cancelled
            // booking, her booking on the status-5 trip and her booking three days out produce
            // nothing.
            var expected = new[] { "tia|Also soon", "tia|Soon", "tom|Soon" }.Select(x => x.Split('|')).ToArray();
            Assert.Equal(expected.Select(x => x[0] + "-" + tag + ": Two days left to start trip " + x[1] + " " + tag),
                Outside.Pushes.Where(p => p.To.EndsWith(tag) && p.Title == "Be ready to go").Select(p => p.To + ": " + p.Body).OrderBy(x => x, StringComparer.Ordinal));
            // Rebuilds each traveller's full name from the token prefix by capitalising its first
            // letter, e.g. "tia" becomes "Tia".
            Assert.Equal(expected.Select(x => "T" + x[0].Substring(1) + ": Be ready to go / Two days left to start trip " + x[1] + " " + tag), Logged());
        }
    }
}
