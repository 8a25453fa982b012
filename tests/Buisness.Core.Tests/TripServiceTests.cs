/*
 * Drives the trip service against the database for posting trips with itinerary, facilities,
 * images and status, boost codes and daily posting limits, edits, activation and booking switches,
 * status changes that notify travellers, image storage, drafts, detail reads and temporary
 * uploads. Most tests seed rows through TestData or the service, call one service method after
 * another, check each result with AssertResult or Get, and then open a new SelriRixEntities
 * context to check what was stored. The constructor creates one operator and two places, so every
 * trip posted here belongs to that operator and runs between the same two places. Image uploads
 * and deletions run inside WebHost.Instance.Run with DataDirectory, and file checks are made
 * relative to WebHost.Folder.
 */
using Buisness.Core.DbContext;
using Buisness.Core.Trip;
using DataEntites.Model.Trip;
using DataEntites.Model.Trip.TripViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace BuisnessCore.Tests
{
    public partial class TripServiceTests : ServiceTest
    {
        /// <summary>
        /// Owner of every trip posted here; its Id goes to Addtrip and AddTrip, and its Email is
        /// where the posting mail is looked up.
        /// </summary>
        private readonly User operatorUser;
        /// <summary>
        /// Origin of every trip; NewTrip also copies its City.Province.CountryId into FromCountry,
        /// so the place must be seeded with a full city, province and country chain.
        /// </summary>
        private readonly VisitPlace from;
        /// <summary>
        /// Destination of every trip; GetTripById is expected to report its name as ToPlaceName.
        /// </summary>
        private readonly VisitPlace to;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own operator and places
        /// from this constructor.
        /// </summary>
        public TripServiceTests()
        {
            operatorUser = TestData.User(TestData.Operator, "Olga Operator");
            from = TestData.Place("Oslo");
            to = TestData.Place("Tromso");
        }

        /// <summary>
        /// Seeds a trip through TestData, not through the service. Status 3 is the id that Addtrip
        /// itself gives a new trip and that GetTripById reports as Schedule, and ten days ahead
        /// keeps the trip open to status changes.
        /// </summary>
        private Trip AddTrip(string title, double amount, int statusId = 3, int startInDays = 10, Action<Trip> setup = null) => TestData.Trip(operatorUser.Id, from, to, title, amount, startInDays, statusId, setup);

        /// <summary>
        /// Reads the list stored under Data in a service result. Titles reduces it to titles in the
        /// order the service returned them, so list checks compare plain strings.
        /// </summary>
        private static List<TripModel> Trips(object result) => Get<List<TripModel>>(result, "Data");

        private static string[] Titles(object result) => Trips(result).Select(x => x.TripBasicInfo.Title).ToArray();

        /// <summary>
        /// Builds a complete posting: day 1 has two tasks, day 2 has none, there are two gallery
        /// images and facilities, and the dates run from 10 to 14 days ahead. Every test that posts
        /// through Addtrip starts from this model.
        /// </summary>
        private TripModel NewTrip(string title, double amount)
        {
            var trip = new TripModel
            {
                TripBasicInfo = new TripBasicInfo
                {
                    Title = title,
                    Details = "Northern lights and fjords",
                    FromVistId = from.Id,
                    ToVistId = to.Id,
                    FromCountry = from.City.Province.CountryId,
                    ToCountry = to.City.Province.CountryId,
                    StartDateTime = DateTime.Today.AddDays(10),
                    EndDateTime = DateTime.Today.AddDays(14),
                    Duration = "4",
                    CategoriesId = 1,
                    FeaturesImage = "/Trip/TripImage/cover.jpg"
                },
                Faclities = new Facilities { Facalities = "Guide, Sauna", HaveMeals = true, Transportation = "Bus" }
            };
            // The price goes on tripPrices here. The first test reads it back as the stored trip
            // Amount, while UpdateTrip takes its price from TripBasicInfo.Amount.
            trip.tripPrices.ActualAmount = amount;
            var day = new IternaryPlan { DayName = "1" };
            day.DayPlan.Add(new DataEntites.Model.Trip.DayPlan { TaskDetaisl = "Arrive in Tromso" });
            day.DayPlan.Add(new DataEntites.Model.Trip.DayPlan { TaskDetaisl = "Husky ride" });
            trip.IternaryPlan.Add(day);
            // Day 2 is left empty so that GetTripById can be shown to return a day with no tasks.
            trip.IternaryPlan.Add(new IternaryPlan { DayName = "2" });
            trip.TripImages.Add(new TripImages { ImageUrl = "/Trip/TripImage/a.jpg" });
            trip.TripImages.Add(new TripImages { ImageUrl = "/Trip/TripImage/b.jpg" });
            return trip;
        }

        [Fact]
        public void Addtrip_stores_the_trip_with_its_itinerary_facilities_images_and_status()
        {
            ITrip service = new TripService();
            // The returned result carries the new trip Id, which is matched against the stored row
            // below.
            var result = service.Addtrip(NewTrip("Arctic Week", 1200), operatorUser.Id);
            AssertResult(result, true, "Trip posted successfully");

            using (var db = new SelriRixEntities())
            {
                long id = Get<long>(result, "Id");
                // The operator has only this one trip, so Single finds the row that Addtrip wrote.
                var trip = db.Trips.Single(x => x.User.FullName == "Olga Operator");
                Assert.Equal(id, trip.Id);
                Assert.Equal(1200, trip.Amount);
                // Day names are stored as DyaNumber, and each task keeps its text under
                // TaskDetails.
                Assert.Equal(new[] { "1", "2" }, trip.Iternaryplans.Select(x => x.DyaNumber).OrderBy(x => x));
                Assert.Equal(new[] { "Arrive in Tromso", "Husky ride" }, trip.Iternaryplans.Single(x => x.DyaNumber == "1").DayPlans.Select(x => x.TaskDetails).OrderBy(x => x));
                Assert.Equal("Guide, Sauna", trip.Facilties.Single().FacalitiesList);
                Assert.Equal(2, trip.TripImages.Count);
                // A new trip gets exactly one active status row, with status id 3.
                Assert.Equal(3, trip.TripCurrentStatus.Single(x => x.IsAcive == true).TripStatusId);
            }
            // The operator gets one mail, and its body contains the trip title.
            Assert.Contains("Title: Arctic Week", MailsTo(operatorUser.Email).Single());

            // The same post wrapped in WithoutMail still reports success and still stores a single
            // status row with id 3.
            AssertResult(WithoutMail(() => new TripService().Addtrip(NewTrip("Mail Down", 900), operatorUser.Id)), true, "Trip posted successfully");
            using (var db = new SelriRixEntities())
                Assert.Equal(3, db.Trips.Single(x => x.Title == "Mail Down").TripCurrentStatus.Single().TripStatusId);
        }

        [Fact]
        public void Addtrip_takes_a_boost_code_and_keeps_the_daily_limit_of_the_package()
        {
            long code;
            using (var db = new SelriRixEntities())
            {
                // The package allows two trips a day, and the boost subscription has one boosted
                // post left.
                var package = db.OperatorPackages.Add(new OperatorPackage { Name = "Two a day", IsActive = true, LimitaionTrips = 2 });
                db.SubscriptionPackages.Add(new SubscriptionPackage { UId = operatorUser.Id, OperatorPackage = package, IsActive = true });
                var subscription = db.BoostPackageSubscriptions.Add(new BoostPackageSubscription { BoostPackage = new BoostPackage { Title = "Boost 1" }, UId = operatorUser.Id, RemningBoostTrips = 1, IS_Active = true });
                db.SaveChanges();
                // The subscription Id is the value that is later sent as Boost_Code.
                code = subscription.Id;
            }
            Func<TripModel, object> post = trip => new TripService().Addtrip(trip, operatorUser.Id);
            var boosted = NewTrip("Boosted", 900);
            boosted.IsBoost = true;
            // Order of checks, traced: IsBoost without a code fails first. With the code but
            // CategoriesId 0, the category check fails. With both set, the post succeeds and uses
            // the one boost. The same boosted post then finds the code invalid. Plain succeeds as
            // the second trip of the day. Third is refused at the limit of 2, which shows the
            // failed posts were not counted.
            AssertResult(post(boosted), false, "Boost Code Required");
            boosted.Boost_Code = code;
            boosted.TripBasicInfo.CategoriesId = 0;
            AssertResult(post(boosted), false, "Trip Categories Required");
            boosted.TripBasicInfo.CategoriesId = 1;
            AssertResult(post(boosted), true, "Trip posted successfully");
            AssertResult(post(boosted), false, "Boost Code is not vaild");
            AssertResult(post(NewTrip("Plain", 500)), true, "Trip posted successfully");
            AssertResult(post(NewTrip("Third", 500)), false, "Your today limit of trip posting has been exceeded");

            using (var db = new SelriRixEntities())
            {
                var subscription = db.BoostPackageSubscriptions.Find(code);
                // Using the last boost leaves RemningBoostTrips at 0 and turns the subscription
                // off.
                Assert.Equal((0, false), (subscription.RemningBoostTrips, subscription.IS_Active == true));
                // Only the two successful posts are stored, and Is_Boost is true only on the
                // boosted one.
                Assert.Equal(new[] { "Boosted True", "Plain False" }, db.Trips.OrderBy(x => x.Id).ToList().Select(x => x.Title + " " + x.Is_Boost));
            }
        }

        [Fact]
        public void UpdateTrip_activation_and_booking_switch_change_only_the_given_trip()
        {
            var arctic = AddTrip("Arctic", 1000);
            var fjord = AddTrip("Fjord", 800);
            ITrip service = new TripService();
            // The amount given to NewTrip only reaches tripPrices. The price for the edit is set
            // on TripBasicInfo.Amount, and the stored Amount becomes 1100.
            var edit = NewTrip("Arctic Winter", 0);
            edit.TripBasicInfo.Id = arctic.Id;
            edit.TripBasicInfo.Amount = 1100;
            edit.TripBasicInfo.FeaturesImage = null;

            AssertResult(service.UpdateTrip(edit), true, "Trip Updated");
            // ActiveDActiveTip takes an int id, so the long trip Id is cast.
            AssertResult(service.ActiveDActiveTip((int)fjord.Id, false), true, "Trip status updated");
            // This entity carries only Id and NO_MORE_BOOKING. The final check shows that the
            // edited title and price of the trip survive this call.
            AssertResult(service.UpdateBookingStatus(new Trip { Id = arctic.Id, NO_MORE_BOOKING = true }), true, "No  more booking activated");
            // For an unknown id, UpdateTrip fails with a message that names the id.
            // ActiveDActiveTip fails with a fixed message.
            edit.TripBasicInfo.Id = 999;
            AssertResult(service.UpdateTrip(edit), false, "No Trip found of given Id: 999");
            AssertResult(service.ActiveDActiveTip(999, true), false, "Trip not found, status not updated");

            using (var db = new SelriRixEntities())
            {
                // Each call changed only its own target. Arctic has its new title, price and
                // booking stop and stays active. Fjord keeps its title and price but is inactive.
                Assert.Equal(new[] { "Arctic Winter 1100 True True", "Fjord 800 False False" },
                    db.Trips.OrderBy(x => x.Id).ToList().Select(x => $"{x.Title} {x.Amount} {x.IsActive} {x.NO_MORE_BOOKING == true}"));
            }
            // With these arguments GetAllTrips lists only the active trip, so the deactivated one
            // is left out.
            Assert.Equal(new[] { "Arctic Winter" }, Titles(service.GetAllTrips(0, 1, 10)));
        }

        [Fact]
        public void UpdateTripStatus_holds_a_trip_and_cancelling_notifies_its_travellers()
        {
            var arctic = AddTrip("Arctic", 1000);
            // Starts in one day; the service refuses to change this trip's status below.
            var soon = AddTrip("Soon", 500, startInDays: 1);
            var travellers = new[] { Traveller("Anna Traveller"), Traveller("Ben Traveller") };
            Add(Booking(arctic, travellers[0]), Booking(arctic, travellers[1]));
            ITrip service = new TripService();
            Func<long, int, object> update = (tripId, statusId) => service.UpdateTripStatus(operatorUser.Id, new TripStatus { TripId = tripId, StatusId = statusId });
            // Status 4 is accepted on a trip ten days out. The same status on the near trip is
            // refused, and going back to status 1 is refused as well.
            AssertResult(update(arctic.Id, 4), true, "Status Updated");
            AssertResult(update(soon.Id, 4), false, "You cannot update status of this trip");
            AssertResult(update(arctic.Id, 1), false, "You cannot update status of this trip");
            // Unknown status id 9 fails; only IsSuccess is checked here.
            Assert.False(Get<bool>(new TripService().UpdateTripStatus(operatorUser.Id, new TripStatus { TripId = arctic.Id, StatusId = 9 }), "IsSuccess"));
            // None of the calls so far pushed anything to the travellers, so status 4 does not
            // notify them.
            Assert.Empty(Outside.Pushes.Where(p => p.To == travellers[0].FirebaseToken));
            // Status 5 is the change that notifies the booked travellers.
            AssertResult(update(arctic.Id, 5), true, "Status Updated");

            using (var db = new SelriRixEntities())
            {
                // Each accepted change adds a history row and only the latest stays active: 3 from
                // seeding, then 4, then 5.
                Assert.Equal(new[] { "3 False", "4 False", "5 True" }, db.TripCurrentStatus.Where(x => x.TripId == arctic.Id).OrderBy(x => x.Id).ToList().Select(x => x.TripStatusId + " " + x.IsAcive));
                // One notification history row is written for each booked traveller.
                Assert.Equal(travellers.Select(x => x.Id), db.NotificationHistories.Select(x => x.UId).OrderBy(x => x));
            }
            foreach (var user in travellers)
            {
                Assert.Equal("A trip you booked has been cancelled by its operator", Outside.Pushes.Single(p => p.To == user.FirebaseToken).Body);
                Assert.Contains("Subject: Trip Cancelled", MailsTo(user.Email).Single());
            }

            using (var db = new SelriRixEntities())
            {
                // The TripCancelled tray rows from the first cancellation are removed before a
                // second trip is cancelled. Afterwards each traveller has two mails, one for each
                // cancelled trip.
                db.NotificationTrayTbls.RemoveRange(db.NotificationTrayTbls.Where(x => x.Title == "TripCancelled"));
                db.SaveChanges();
            }
            var fjords = AddTrip("Fjords", 800);
            Add(Booking(fjords, travellers[0]), Booking(fjords, travellers[1]));
            AssertResult(new TripService().UpdateTripStatus(operatorUser.Id, new TripStatus { TripId = fjords.Id, StatusId = 5 }), true, "Status Updated");
            Assert.All(travellers, user => Assert.Equal(2, MailsTo(user.Email).Count));
        }

        [Fact]
        public void Trip_images_are_stored_listed_switched_off_and_deleted()
        {
            var arctic = AddTrip("Arctic", 1000);
            // Run takes and returns one string, so the trip id goes in as text, and the two new
            // image Ids come back joined by commas and are split again.
            int[] ids = WebHost.Instance.Run(DataDirectory, tripId => string.Join(",", new[] { "AQID", "BAUG" }.Select(image =>
                Get<int>(new TripService().AddTripImage(new TripImages { TripId = long.Parse(tripId), ImageUrl = image }), "Id"))), arctic.Id.ToString())
                .Split(',').Select(int.Parse).ToArray();
            ITrip service = new TripService();
            Func<List<Get_TripImage_By_TripId_Result>> listed = () => Get<List<Get_TripImage_By_TripId_Result>>(service.GetTripImagesByTripId(arctic.Id), "Data");
            var images = listed();
            // The listing returns the images in the order they were added.
            Assert.Equal(ids, images.Select(x => x.Id));
            // Any leading ~ is trimmed from the stored ImageUrl before it is joined to
            // WebHost.Folder; the file must exist on disk.
            Assert.True(File.Exists(WebHost.Folder + images[1].ImageUrl.TrimStart('~')));

            // Switching the first image off removes it from the listing, which leaves only the
            // second.
            AssertResult(service.ActiveDeActiveTripImage(ids[0], false), true, "Trip images status updated");
            Assert.Equal(ids[1], listed().Single().Id);
            AssertResult(service.ActiveDeActiveTripImage(999, false), false, "Trip images not found, status not updated");
            // Deletion runs inside the web host because it removes the file as well as the row.
            Assert.Equal("Trip Image Deleted", WebHost.Instance.Run(DataDirectory, id => Get<string>(new TripService().DeleteTripImage(int.Parse(id)), "Message"), ids[1].ToString()));
            Assert.False(File.Exists(WebHost.Folder + images[1].ImageUrl.TrimStart('~')));
            // With one image off and the other deleted, the trip has no listed image at all.
            AssertResult(service.GetTripImagesByTripId(arctic.Id), false, "No Image found");
        }

        [Fact]
        public void Draft_trips_are_saved_updated_listed_read_and_deleted()
        {
            var other = TestData.User(TestData.Operator, "Otto Operator");
            ITrip service = new TripService();
            // Without an Id, AddTripAsDefult creates a draft and returns it under Data with its
            // new Id.
            int first = Get<DefultTripModal>(service.AddTripAsDefult(new TripDefult { UId = operatorUser.Id, TripString = "Arctic", IS_FacilitiesDone = true }), "Data").Id;
            int second = Get<DefultTripModal>(service.AddTripAsDefult(new TripDefult { UId = operatorUser.Id, TripString = "Fjord" }), "Data").Id;
            service.AddTripAsDefult(new TripDefult { UId = other.Id, TripString = "Other" });
            // With an existing Id the draft is overwritten and every flag takes the new value, so
            // IS_FacilitiesDone falls back to false, as the listing shows.
            AssertResult(service.AddTripAsDefult(new TripDefult { Id = first, UId = operatorUser.Id, TripString = "Arctic Winter", IS_ItnaryPlaneDone = true }), true, "Trip Save as defult sucessfully");
            AssertResult(service.AddTripAsDefult(null), false, "Defult trip data not supplied");

            // Only this operator's drafts are listed; the other operator's draft is absent.
            var drafts = Get<List<DraftModel>>(service.GetAllDraftTripsByUsers(operatorUser.Id), "Data").OrderBy(x => x.Id);
            Assert.Equal(new[] { $"{first} Arctic Winter False True False", $"{second} Fjord False False False" },
                drafts.Select(x => $"{x.Id} {x.TripString} {x.IS_FacilitiesDone} {x.IS_ItnaryPlaneDone} {x.IS_TripImagesDone}"));
            Assert.Equal("Fjord", Get<TripDefult>(service.GetAllDraftTripsByUsers(operatorUser.Id, second), "Data").TripString);
            // A draft read by id together with another user's id fails, so the lookup needs both
            // to match.
            AssertResult(service.GetAllDraftTripsByUsers(other.Id, second), false, "No Draft Trips Founds");
            AssertResult(service.DeletDraftTrip(first), true, "Trip Deleted");
            // A second delete of the same draft finds nothing.
            AssertResult(service.DeletDraftTrip(first), false, "No Trip found to delete");
            Assert.Equal(second, Get<List<DraftModel>>(service.GetAllDraftTripsByUsers(operatorUser.Id), "Data").Single().Id);
        }

        [Fact]
        public void GetTripById_returns_details_reviews_and_similar_trips_and_logs_the_view()
        {
            ITrip service = new TripService();
            long arctic = Get<long>(service.Addtrip(NewTrip("Arctic Week", 1200), operatorUser.Id), "Id");
            var bergen = TestData.Place("Bergen");
            var fjord = TestData.Trip(operatorUser.Id, bergen, to, "Fjord Days", 700);
            User anna = Traveller("Anna Traveller"), ben = Traveller("Ben Traveller");
            // The third rating is inactive and is expected to stay out of the reviews and the
            // average.
            Add(Rating(arctic, anna, 5), Rating(fjord.Id, ben, 2), Rating(arctic, ben, 1, active: false));

            var result = service.GetTripById(arctic, anna.Id, 4);
            AssertResult(result, true, "Trip Found");
            var trip = Get<TripModel>(result, "Data");
            var info = trip.TripBasicInfo;
            // Status 3 from Addtrip reads back as Schedule, and the operator's full name fills
            // TripOperator.
            Assert.Equal(("Arctic Week", "Oslo", "Tromso", "Schedule", "Olga Operator", 1200.0), (info.Title, info.FromPlaceName, info.ToPlaceName, trip.TripStatus, info.TripOperator, trip.tripPrices.ActualAmount));
            // Takes the last task of each day: day 1 ends with Husky ride and day 2 has none.
            Assert.Equal(new[] { "1 Husky ride", "2 " }, trip.IternaryPlan.OrderBy(d => d.DayName).Select(d => d.DayName + " " + d.DayPlan.LastOrDefault()?.TaskDetaisl));
            Assert.Equal(("Guide, Sauna", true), (trip.Faclities.Facalities, trip.Faclities.HaveMeals));
            Assert.Equal(new[] { "/Trip/TripImage/a.jpg", "/Trip/TripImage/b.jpg" }, trip.TripImages.Select(x => x.ImageUrl).OrderBy(x => x));
            // The reviews cover every active rating of the operator's trips, including the other
            // trip, each tagged with its own title.
            Assert.Equal(new[] { "Anna Traveller 5 Arctic Week", "Ben Traveller 2 Fjord Days" }, trip.TripReviews.Select(r => $"{r.TravlerName} {r.TripStar} {r.TripTitle}").OrderBy(x => x));
            // Traced: the stars 5 and 2 average to 3.5, which is reported as 3, and 2 reviews are
            // counted.
            Assert.Equal((3, (int?)2), (trip.AvgStars, trip.TotalRevews));
            // The view row may appear after GetTripById returns, so this polls up to 50 times at
            // 100 ms, about five seconds in all.
            for (int i = 0; i < 50 && !new SelriRixEntities().TripViews.Any(); i++) Thread.Sleep(100);
            // Exactly one view is stored, with the viewer id and the trip id.
            Assert.Equal((anna.Id, arctic), new SelriRixEntities().TripViews.ToList().Select(v => (v.UId, v.TId)).Single());

            // With viewer 0 and mobile, the Data is a SimilerTripModel that holds the trip and a
            // list of similar trips.
            var mobile = Get<SimilerTripModel>(service.GetTripById(arctic, 0, 4, "mobile"), "Data");
            Assert.Equal("Arctic Week", mobile.SingleTrip.TripBasicInfo.Title);
            Assert.Equal(new[] { "Fjord Days" }, mobile.SimilartripsList.Select(x => x.Title));
            AssertResult(service.GetTripById(999, 0, 4), false, "No Trip Found");
            // The share payload is read through Get by Title and FeaturesImage rather than by a
            // typed model.
            var share = Get<object>(service.GetTripByIdForShare(arctic), "Data");
            Assert.Equal(("Arctic Week", "/Trip/TripImage/a.jpg"), (Get<string>(share, "Title"), Get<string>(share, "FeaturesImage")));
            AssertResult(service.GetTripByIdForShare(999), false, "No Trip Info Found");
        }

        [Fact]
        public void Temporary_trip_images_are_saved_under_the_web_folder_and_deleted_again()
        {
            // The upload runs in the web host, and the saved path comes back as the Message.
            string path = WebHost.Instance.Run(DataDirectory, image =>
                Get<string>(new TripService().TempTripImageUpload(image, "mobile", 7), "Message"), Convert.ToBase64String(new byte[] { 1, 2, 3 }));

            // The file lands in a folder named after the id argument, here 7.
            Assert.StartsWith("/Trip/TripImage/7/", path);
            // The file holds exactly the bytes that were sent as base64.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(WebHost.Folder + path));
            string deleted = WebHost.Instance.Run(DataDirectory, file => Get<string>(new TripService().DeleteTempTripImage(file), "Message"), path);
            Assert.Equal("Image deleted to server", deleted);
            Assert.False(File.Exists(WebHost.Folder + path));
        }
    }
}
