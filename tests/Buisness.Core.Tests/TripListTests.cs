/*
 * Holds trip service facts for operator lists and dashboards, browse and offer lists, traveller
 * lists, search and filters, reviews and admin counts. Each fact seeds trips, bookings, views,
 * favourites and reviews with the local helpers. It then compares titles or formatted rows against
 * the order the service is expected to return. Rows of several types are inserted together in one
 * context. Travellers get unique push tokens so pushes to them can be told apart.
 */
using Buisness.Core.DbContext;
using Buisness.Core.Trip;
using DataEntites.Model.Trip;
using DataEntites.Model.Trip.OperatorReviews;
using DataEntites.Model.Trip.ReportModel;
using DataEntites.Model.Trip.TripComparsion;
using DataEntites.Model.Trip.TripSearch;
using DataEntites.Model.Trip.TripViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Review = DataEntites.Model.Trip.TripReview;
using TripReview = Buisness.Core.DbContext.TripReview;

namespace BuisnessCore.Tests
{
    public partial class TripServiceTests
    {
        /// <summary>
        /// Each row's runtime type picks its DbSet, so bookings, reviews, views and favourites of
        /// mixed types share one SaveChanges.
        /// </summary>
        private static void Add(params object[] rows)
        {
            using (var db = new SelriRixEntities())
            {
                foreach (var row in rows) db.Set(row.GetType()).Add(row);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// The booking is built but not saved; pass it to Add. It is for one person, active, and
        /// optionally cancelled.
        /// </summary>
        private static TripBooking Booking(Trip trip, User user, bool cancelled = false) => new TripBooking { TId = trip.Id, UId = user.Id, NoPersons = 1, IsCanclled = cancelled, IsActive = true, CreatedDate = DateTime.Now, ModifyDate = DateTime.Now };

        /// <summary>
        /// The rating is also unsaved; only the stars and isActive vary.
        /// </summary>
        private static TripReview Rating(long tripId, User user, int stars, bool active = true) => new TripReview { TId = tripId, UId = user.Id, Stars = stars, Reviews = "ok", isActive = active, CreatedDate = DateTime.Now };

        /// <summary>
        /// Pairs each title with IsMyFavt, for example "Arctic True".
        /// </summary>
        private static IEnumerable<string> Favourites(object result) => Trips(result).Select(t => t.TripBasicInfo.Title + " " + t.IsMyFavt);

        private static User Traveller(string name) => TestData.User(TestData.Traveller, name, Guid.NewGuid().ToString("N"));

        [Fact]
        public void Operator_lists_show_the_operators_own_trips_by_status()
        {
            // Arctic and Glacier are scheduled, Fjord is on hold from day 5, and Old Tour is
            // complete, 20 days ago; Not Mine belongs to another operator.
            var arctic = AddTrip("Arctic", 1000);
            AddTrip("Glacier", 900, startInDays: 20);
            AddTrip("Fjord", 800, statusId: 4, startInDays: 5);
            AddTrip("Old Tour", 600, statusId: 1, startInDays: -20);
            TestData.Trip(TestData.User(TestData.Operator, "Otto Operator").Id, from, to, "Not Mine", 100);
            Add(Rating(arctic.Id, Traveller("Anna Traveller"), 4));
            ITrip service = new TripService();

            // Expected order is Fjord, Arctic, Glacier; the completed Old Tour and the other
            // operator's trip are left out.
            Assert.Equal(new[] { "Fjord", "Arctic", "Glacier" }, Titles(service.GetTripByUserId(operatorUser.Id)));
            var all = Get<TotalTripsModal>(service.GetAllTripByUserId(operatorUser.Id), "Data");
            Assert.Equal(new[] { "Arctic", "Glacier" }, all.Schedule.Select(x => x.TripBasicInfo.Title).OrderBy(x => x));
            // The hold, complete and top-reviews groups each hold one trip; Arctic is the only
            // rated trip.
            Assert.Equal(("Fjord", "Old Tour", "Arctic"), (all.Hold.Single().TripBasicInfo.Title, all.CompleteTrips.Single().TripBasicInfo.Title, all.TopReviews.Single().TripBasicInfo.Title));
            // Status 3, page 2, size 1 gives Glacier; the paging reads size 1, page 2, two pages.
            var page = service.GetTripByUserIdAndStatusId(operatorUser.Id, 3, 2, 1);
            Assert.Equal(new[] { "Glacier" }, Titles(page));
            Assert.Equal((1, 2, 2), (Get<int?>(page, "PageSize"), Get<int?>(page, "PageNo"), Get<int?>(page, "TotalPage")));
            Assert.Equal(new[] { "Arctic", "Glacier" }, Titles(service.getTripByOptId(operatorUser.Id, 0)));
            // An unknown user id gives the not-found result from both list calls.
            AssertResult(service.GetTripByUserId(999), false, "No Trip Found");
            AssertResult(service.GetAllTripByUserId(999), false, "No Trip Found");
        }

        [Fact]
        public void Operator_dashboard_counts_views_and_bookings_and_mails_a_trip_report()
        {
            var arctic = AddTrip("Arctic", 1000);
            var fjord = AddTrip("Fjord", 800, statusId: 4);
            User anna = Traveller("Anna Traveller"), ben = Traveller("Ben Traveller");
            // Ben's Fjord booking is cancelled; the two Arctic ratings, 4 and 2, average 3.
            Add(Booking(arctic, anna), Booking(arctic, ben), Booking(fjord, ben, cancelled: true), Rating(arctic.Id, anna, 4), Rating(arctic.Id, ben, 2));
            // Anna views Arctic twice, yet the counts expect three views in all and the report two
            // for Arctic, so a repeat view by the same traveller counts once.
            foreach (var view in new[] { (anna, arctic), (ben, arctic), (anna, arctic), (ben, fjord) }) new TripService().AddTripView(view.Item1.Id, view.Item2.Id);
            ITrip service = new TripService();

            var counts = Get<TripCountByUserModel>(service.GetTripCountByUser(operatorUser.Id), "Data");
            // Two trips, one scheduled, one on hold, none cancelled; the 2 bookings leave out
            // Ben's cancelled Fjord booking.
            Assert.Equal((2, 1, 1, 0, 2, 3), (counts.TotalTrips, counts.TotalScheduledTrips, counts.TotalHoldTrips, counts.TotalCanceldTrips, counts.TotalBookings, counts.TotalTripViews));
            Assert.Equal(new[] { "Arctic Anna Traveller", "Arctic Ben Traveller", "Fjord Ben Traveller" },
                Get<List<TripViewsModel>>(service.GetScheduleTripViews(operatorUser.Id), "Data").Select(v => v.TripTitle + " " + v.TravName).OrderBy(x => x));
            // This month's bucket expects both trips posted and the two live bookings.
            var month = Get<List<MonthList>>(service.GetOperatorGraphData(operatorUser.Id), "Data").Single(m => m.month == DateTime.Now.Month);
            Assert.Equal((2, 2), (month.monthlyTripData.TotalTripPosted, month.monthlyTripData.TotalBookings));
            string email = Guid.NewGuid().ToString("N") + "@mail.example";
            AssertResult(service.SendSingleTripReport(arctic.Id, email), true, "Report Sent to your registred email");
            // The Arctic report mail expects 2 bookings, 2 views and a rating of 3.
            Assert.Matches("Bookings: 2<.*Views: 2<.*Ratings: 3<", MailsTo(email).Single());
            AssertResult(service.SendSingleTripReport(999, email), false, "No Report available for requried trip ");
        }

        [Fact]
        public void Browse_lists_mix_each_boosted_trip_in_once()
        {
            // Four ordinary trips, O1 to O4, and two boosted ones, B1 and B2, all at 10% off and
            // starting in that order; Full Price has no discount.
            foreach (var i in new[] { 1, 2, 3, 4 }) AddTrip("O" + i, 100 * i, startInDays: 10 + i, setup: t => t.DiscountPercentage = 10);
            foreach (var i in new[] { 1, 2 }) AddTrip("B" + i, 500, startInDays: 20 + i, setup: t => { t.Is_Boost = true; t.DiscountPercentage = 10; });
            AddTrip("Full Price", 100, startInDays: 30);
            ITrip service = new TripService();
            // The expected mix puts one boosted trip in the second slot of each group of three,
            // and each boosted trip appears once.
            var mixed = new[] { "O1", "B1", "O2", "O3", "B2", "O4" };

            Assert.Equal(mixed, Titles(service.GetAllTrips(0, 1, 6)));
            Assert.Equal(mixed, Titles(service.GetAllStatusTrips(0, 1, 6)));
            // Full Price has no discount, so it is missing from the offers even with room for ten.
            Assert.Equal(mixed, Titles(service.GetBestOffers(0, 1, 10)));
            // The boost list holds only B1 and B2.
            Assert.Equal(new[] { "B1", "B2" }, Titles(service.GetAllBoostTrips(0)));
        }

        [Fact]
        public void Offers_list_trips_only_while_the_promo_they_carry_is_valid()
        {
            // LIVE is valid, OFF is switched off below, and GONE ended yesterday.
            var (live, off, gone) = (TestData.Promo(operatorUser.Id, "LIVE", 20), TestData.Promo(operatorUser.Id, "OFF", 20), TestData.Promo(operatorUser.Id, "GONE", 20, -10, -1));
            // Unflagged carries LIVE, but with IS_PROMO_ACTIVE false.
            foreach (var (title, p, on) in new[] { ("Live", live, true), ("Off", off, true), ("Gone", gone, true), ("Unflagged", live, false) })
                AddTrip(title, 100, setup: t => (t.PROMO_ID, t.IS_PROMO_ACTIVE) = (p.Id, on));
            AssertResult(new Buisness.Core.Promo.PromoService().ChnageStatus(off.Id, false, operatorUser.Id), true, "Promo status updated");
            ITrip service = new TripService();

            // Only Live survives in both offer lists.
            Assert.Equal(new[] { "Live" }, Titles(service.GetBestOffers(0, 1, 10)));
            Assert.Equal(new[] { "Live" }, Titles(service.WebTripFiltraion(new TripFilter(), 0, "offers")));
        }

        [Fact]
        public void Traveller_lists_show_recommended_favourite_and_place_trips()
        {
            var arctic = AddTrip("Arctic", 1000);
            var fjord = AddTrip("Fjord", 800, startInDays: 12);
            // Hidden is inactive and must not appear in any list.
            AddTrip("Hidden", 500, setup: t => t.IsActive = false);
            // Coast goes to a new place, Bergen, so it is left out of the listing for the shared
            // destination.
            var coast = TestData.Trip(operatorUser.Id, from, TestData.Place("Bergen"), "Coast", 300);
            User anna = Traveller("Anna Traveller"), ben = Traveller("Ben Traveller");
            Add(new TripView { TId = fjord.Id, UId = anna.Id }, new TripView { TId = fjord.Id, UId = ben.Id }, new TripView { TId = coast.Id, UId = anna.Id },
                new FavtTrip { user_id = anna.Id, trip_id = arctic.Id }, new FavtTrip { user_id = anna.Id, trip_id = coast.Id });
            ITrip service = new TripService();

            // Fjord has two views, Coast one and Arctic none, and the expected order fits those
            // counts.
            Assert.Equal(new[] { "Fjord", "Coast", "Arctic" }, Titles(service.GetRecommendedTrips(anna.Id, 1, 10)));
            Assert.Equal(new[] { "Coast True", "Arctic True" }, Favourites(service.GetFavtTrips(anna.Id, 1, 10)));
            // Trips to the shared destination carry Anna's favourite flag: Arctic True, Fjord
            // False.
            Assert.Equal(new[] { "Arctic True", "Fjord False" }, Favourites(service.getTripByPlaceId(to.Id, anna.Id, 1, 10)));
            AssertResult(service.GetFavtTrips(ben.Id, 1, 10), false, "No Trip Found");
            AssertResult(service.getTripByPlaceId(999, anna.Id, 1, 10), false, "No Trip Found");
        }

        [Fact]
        public void Trips_are_found_by_words_filters_and_route_comparison()
        {
            AddTrip("Arctic Week", 1000);
            // Husky Weekend is category 2 and starts in 30 days; Coast Week starts from Bergen.
            AddTrip("Husky Weekend", 400, startInDays: 30, setup: t => t.CategoriesId = 2);
            TestData.Trip(operatorUser.Id, TestData.Place("Bergen"), to, "Coast Week", 300);
            ITrip service = new TripService();

            // Search is expected to ignore case and to match "WEEK" inside Weekend. "week bergen"
            // needs both words, with Bergen matched through the place.
            Assert.Equal(new[] { "Arctic Week", "Coast Week", "Husky Weekend" }, Titles(service.SearchTrip("WEEK", 0)));
            Assert.Equal(new[] { "Coast Week" }, Titles(service.SearchTrip("week bergen", 0)));
            AssertResult(service.SearchTrip("safari", 0), false, "No Trip Found");
            // ToId with MaxAmount 500 drops Arctic Week at 1000.
            Assert.Equal(new[] { "Coast Week", "Husky Weekend" }, Titles(service.TripFiltraion(new TripFilter { ToId = to.Id, MaxAmount = 500 }, 0)));
            // Giving the route plus a StartDate 20 days ahead leaves only Husky Weekend.
            Assert.Equal(new[] { "Husky Weekend" }, Titles(service.TripFiltraion(new TripFilter { FromId = from.Id, ToId = to.Id, StartDate = DateTime.Today.AddDays(20) }, 0)));
            Assert.Equal(new[] { "Arctic Week", "Coast Week" }, Titles(service.WebTripFiltraion(new TripFilter { ToId = to.Id, cat_Id = 1 }, 0, "")));
            Assert.Equal(new[] { "Husky Weekend" }, Titles(service.WebTripFiltraion(new TripFilter { cat_Id = 2, Title = "husky" }, 0, "")));
            // Comparison on the Oslo route lists the cheapest first; the reverse route has no
            // trips.
            Assert.Equal(new[] { "Husky Weekend 400", "Arctic Week 1000" },
                Get<List<TripComparison>>(service.TripCommpersion(new TripComparison { FromId = from.Id, ToId = to.Id }), "Data").Select(x => x.Title + " " + x.Amount));
            AssertResult(service.TripCommpersion(new TripComparison { FromId = to.Id, ToId = from.Id }), false, "No Trip Founds");
        }

        [Fact]
        public void Reviews_are_added_once_moderated_updated_and_deleted()
        {
            // Rita gets her own push token, so pushes about her reviews can be counted.
            var rita = TestData.User(TestData.Operator, "Rita Operator", Guid.NewGuid().ToString("N"));
            var arctic = TestData.Trip(rita.Id, from, to, "Arctic", 1000);
            User anna = Traveller("Anna Traveller"), ben = Traveller("Ben Traveller");
            ITrip service = new TripService();
            Func<User, string, int, object> review = (user, text, stars) => service.AddReview(new Review { TId = arctic.Id, UId = user.Id, OperatorId = rita.Id, Reviews = text, Stars = stars });
            AssertResult(review(anna, "Great lights", 5), true, "Review Added");
            AssertResult(review(ben, "Cold", 3), true, "Review Added");
            // A repeat review by Anna returns success with the already-rated message, and the push
            // count below stays at two.
            AssertResult(review(anna, "Again", 1), true, "You already rated this trip.");
            Assert.Equal(2, Outside.Pushes.Count(p => p.To == rita.FirebaseToken && p.Body == "You have a review of your trip Arctic"));
            // New reviews are not active yet, so the trip shows none until they are moderated.
            AssertResult(service.GetTripReviewByTripId(arctic.Id), false, "No Reviews Founds");

            // Review ids are read directly, oldest first: Anna's, then Ben's.
            int[] ids = new SelriRixEntities().TripReviews.OrderBy(x => x.Id).Select(x => x.Id).ToArray();
            AssertResult(service.ActiveDActiveTripReviewById(ids[0], true), true, "Trip Review status updated");
            AssertResult(service.ActiveDActiveTripReviewById(ids[1], true), true, "Trip Review status updated");
            AssertResult(service.UpdateTripReview(new Review { Id = ids[0], Reviews = "Great lights, warm cabins" }), true, "Trip Reviews Updated");
            // Ben's review gets status false and an operator comment.
            AssertResult(service.UpdateTripComment(new Review { Id = ids[1], Status = false, Comment = "Thanks" }), true, "Trip Review Updated");
            // Both reviews are listed after activation, including Ben's with Status false; Anna's
            // review has no comment.
            Assert.Equal(new[] { "Anna Traveller 5 Great lights, warm cabins True ", "Ben Traveller 3 Cold False Thanks" },
                Get<List<OperatorTripReviews>>(service.GetTripReviewByTripId(arctic.Id), "Data").Select(r => $"{r.TravlerName} {r.Stars} {r.Reviews} {r.Status} {r.Comment}").OrderBy(x => x));
            AssertResult(service.DeleteTripReviewById(ids[1]), true, "Trip review deleted");
            // Deleting the same review again fails, and changing its status then fails too.
            AssertResult(service.DeleteTripReviewById(ids[1]), false, "Trip images not found, status not updated");
            AssertResult(service.ActiveDActiveTripReviewById(ids[1], true), false, "Trip Review not found, status not updated");
        }

        [Fact]
        public void Admin_lists_count_trips_by_status_and_show_every_trip()
        {
            ITrip service = new TripService();
            // The empty database first gives the not-found result.
            AssertResult(service.GetAllTripForAdmin(), false, "No Trip Founds");
            AddTrip("Arctic", 1000);
            // Fjord is cancelled and inactive, yet it is still counted and listed.
            AddTrip("Fjord", 800, statusId: 5, setup: t => t.IsActive = false);
            AddTrip("Glacier", 700, statusId: 2);

            var counts = Get<List<TripStatusCount>>(service.GetTripStatusCount(), "Data").Single();
            // One trip each is scheduled, in progress and cancelled.
            Assert.Equal((1, 0, 1, 0, 1), (counts.TotalScheduled, counts.TotalComplete, counts.TotalInProgress, counts.TotalHold, counts.TotalCancel));
            var trips = Get<List<DataEntites.Model.Admin.Trip.Trip>>(service.GetAllTripForAdmin(), "Data");
            // The admin list is expected in reverse insertion order, Glacier first.
            Assert.Equal(new[] { "Glacier In Progress True", "Fjord Cancel False", "Arctic Schedule True" }, trips.Select(x => $"{x.Title} {x.TripStatus} {x.IsActive}"));
            // Glacier's operator, place names and amount come through as plain values.
            Assert.Equal(("Olga Operator", "Oslo", "Tromso", 700.0), (trips[0].TripOperator, trips[0].FromPlaceName, trips[0].ToPlaceName, trips[0].Amount));
        }
    }
}
