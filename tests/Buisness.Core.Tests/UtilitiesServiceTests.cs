/*
 * Exercises the utilities service through its IUtilities interface. Each test seeds users, places,
 * trips and other rows with the TestData helpers and reads service results with the base class's
 * AssertResult and Get. Most tests follow the same shape: change data through the service, then
 * read it back through a listing call and compare flattened strings or tuples. Paging tests also
 * check the PageSize, PageNo and TotalPage members that come back beside Data.
 */
using Buisness.Core.DbContext;
using Buisness.Core.UtitliesSection;
using DataEntites.Model.Utilities;
using DataEntites.Model.VistPlace;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace BuisnessCore.Tests
{
    public class UtilitiesServiceTests : ServiceTest
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own operator to
        /// own the trips it creates.
        /// </summary>
        private readonly User operatorUser;

        public UtilitiesServiceTests()
        {
            operatorUser = TestData.User(TestData.Operator, "Otto Operator");
        }

        /// <summary>
        /// Reads the result's Data member as a List&lt;T&gt;; every list check in this class goes
        /// through it.
        /// </summary>
        private static List<T> Data<T>(object result) => Get<List<T>>(result, "Data");

        /// <summary>
        /// Joins each place as "PartialVisitPlace:trips:ImgPath" so a whole row compares as one
        /// string; a place with no image leaves a trailing colon, as in "Bergen Lake:2:".
        /// </summary>
        private static IEnumerable<string> Places(object result) => Data<VistPlaces>(result).Select(x => x.PartialVisitPlace + ":" + x.trips + ":" + x.ImgPath);

        /// <summary>
        /// Builds an active option whose Description is the name plus " rule", which the Strict
        /// check later expects to read back as "Strict rule".
        /// </summary>
        private static CancellationOptionDataModel Option(string name, int percentage, int days, decimal charges) =>
            new CancellationOptionDataModel { Name = name, PercentageToApply = percentage, DurationBeforeTripStart = days, Charges = charges, Description = name + " rule", IsActive = true };

        [Fact]
        public void Visit_places_are_listed_by_trip_count_city_and_country_added_renamed_and_deleted()
        {
            var oslo = TestData.Place("Oslo");
            var bergen = TestData.Place("Bergen");
            // Bergen is the second place argument in two trips and Oslo in one, which gives the
            // counts 2 and 1 expected below.
            TestData.Trip(operatorUser.Id, oslo, bergen, "Fjords", 100);
            TestData.Trip(operatorUser.Id, oslo, bergen, "Rain", 100);
            TestData.Trip(operatorUser.Id, bergen, oslo, "Capital", 100);
            IUtilities service = new UtilitiesService();

            var all = service.GetVisitPlaces();
            AssertResult(all, true, "Vist Placess found");
            // Bergen, with two trips, comes first; the display text joins the place, city and
            // country names.
            Assert.Equal(new[] { "Bergen Lake, Bergen , Bergen Land:2", "Oslo Lake, Oslo , Oslo Land:1" }, Data<VistPlaces>(all).Select(x => x.VistPlace + ":" + x.trips));
            var first = Data<VistPlaces>(all)[0];
            // The first row must carry the ids of the seeded place's city, province and country,
            // plus the country name.
            Assert.Equal((bergen.Id, bergen.CityId, bergen.City.ProvincesId, bergen.City.Province.CountryId, "Bergen Land"), (first.Id, first.CityId, first.ProviceId, first.CountryId, first.CountryName));
            // The order of this listing is not part of the check, so the rows are sorted before
            // comparing.
            Assert.Equal(new[] { "Bergen Lake:2:", "Oslo Lake:1:" }, Places(service.GetVistPlacesWithCount()).OrderBy(x => x));
            // Each seeded place has its own country, so filtering by Bergen's country leaves only
            // Bergen's place.
            Assert.Equal("Bergen Lake:2:", Places(service.GetVisitPlacesByCountry(bergen.City.Province.CountryId)).Single());

            // With no Id the call inserts; the later call with an Id renames the same row and sets
            // its image. Both report the same message.
            AssertResult(service.AddNewVisitPlace(new VisitplaceModal { VisitPlace = "Vigeland", CityId = oslo.CityId }), true, "Visit Places Updated");
            // The new place's id is assigned on save, so it is looked up by city and name.
            int id = Data<VistPlaces>(service.GetVisitPlacesByCity(oslo.CityId)).Single(x => x.PartialVisitPlace == "Vigeland").Id;
            AssertResult(service.AddNewVisitPlace(new VisitplaceModal { Id = id, VisitPlace = "Vigeland Park", CityId = oslo.CityId, ImgPath = "/v.jpg" }), true, "Visit Places Updated");
            // Removes the original Oslo place, leaving only the renamed place in that city, with
            // no trips.
            AssertResult(service.DeleteVisitPlace(oslo.Id), true, "Visit Place Deleted Successfully");
            AssertResult(service.DeleteVisitPlace(999), false, "Visit Place Not Found");
            // A new service instance reads the city, so the result reflects what was saved rather
            // than anything held by the instance that made the changes.
            var byCity = new UtilitiesService().GetVisitPlacesByCity(oslo.CityId);
            AssertResult(byCity, true, "Visit Places found for the specified city");
            Assert.Equal("Vigeland Park:0:/v.jpg", Places(byCity).Single());
        }

        [Fact]
        public void UpdateCity_adds_a_city_and_renames_and_moves_another()
        {
            var oslo = TestData.Place("Oslo");
            var bergen = TestData.Place("Bergen");
            IUtilities service = new UtilitiesService();
            // A City with no Id is added. The next call, with Bergen's city Id, renames that city
            // and moves it into Oslo's province.
            AssertResult(service.UpdateCity(new City { Name = "Drammen", ProvincesId = oslo.City.ProvincesId }), true, "City Updated");
            AssertResult(service.UpdateCity(new City { Id = bergen.CityId, Name = "Bjorgvin", ProvincesId = oslo.City.ProvincesId }), true, "City Updated");
            // Reads through a separate context; Oslo's province now holds Oslo and the two cities
            // changed above.
            Assert.Equal(new[] { "Bjorgvin", "Drammen", "Oslo" }, new SelriRixEntities().Cities.Where(x => x.ProvincesId == oslo.City.ProvincesId).Select(x => x.Name).OrderBy(x => x).ToArray());
        }

        [Fact]
        public void GetTripStatus_lists_every_status()
        {
            var result = new UtilitiesService().GetTripStatus();
            AssertResult(result, true, "Trip Status Found");
            // Statuses come back with fixed ids 1 to 5 in this order.
            Assert.Equal(new[] { "1 Complete", "2 In Progress", "3 Schedule", "4 Hold", "5 Cancel" }, Data<TripStatusDropDown>(result).Select(x => x.Id + " " + x.StatusName));
        }

        [Fact]
        public void Trip_categories_are_added_renamed_deleted_and_listed()
        {
            IUtilities service = new UtilitiesService();
            foreach (var name in new[] { "Hiking", "Beach", "Culture" })
            {
                AssertResult(service.AddTripCategories(new TripCategory { Name = name }), true, "Categories has been Added");
            }
            // A null category is refused with a false status.
            AssertResult(service.AddTripCategories(null), false, "Categories has been Added");
            // Maps names to ids; this relies on the three names being distinct.
            var ids = Data<TripCategoresModel>(service.GetTripCategories()).ToDictionary(x => x.Name, x => x.Id);
            AssertResult(service.UpdateTripCategory(new TripCategory { Id = ids["Beach"], Name = "Seaside" }), true, "Categories has been updatetd");
            AssertResult(service.UpdateTripCategory(null), false, "Some thing wrong please try again");
            // Deleting Culture and renaming Beach leaves Hiking and Seaside.
            AssertResult(service.DeleteCategory(ids["Culture"]), true, "Categories has been deleted");

            var result = new UtilitiesService().GetTripCategories();
            AssertResult(result, true, "Catagories Found");
            Assert.Equal(new[] { "Hiking", "Seaside" }, Data<TripCategoresModel>(result).Select(x => x.Name).OrderBy(x => x));
        }

        [Fact]
        public void Pushes_go_to_each_user_of_the_role_with_a_token_and_tokens_are_found_by_email()
        {
            // The tag makes the tokens unique to this test, so the sent pushes can be filtered
            // with EndsWith(tag).
            string tag = Guid.NewGuid().ToString("N");
            // The third argument is the user's token, as the token lookup below shows. Tess gets
            // no tagged token, and Oda is an operator, so only Tia and Tom should receive the
            // push.
            var tia = TestData.User(TestData.Traveller, "Tia", "tia-" + tag);
            var tom = TestData.User(TestData.Traveller, "Tom", "tom-" + tag);
            TestData.User(TestData.Traveller, "Tess");
            TestData.User(TestData.Operator, "Oda", "oda-" + tag);
            IUtilities service = new UtilitiesService();

            // Here the history's Id carries the traveller role, the role whose users are pushed
            // to.
            AssertResult(service.AllTravPushNotification(new NotificationHistory { Id = TestData.Traveller, Title = "Sale", Body = "Half price" }), true, "Notification sent successfuly");
            // Each recorded push has the target token in To, so sorting gives one line per tagged
            // traveller.
            Assert.Equal(new[] { "tia-" + tag + " Sale Half price", "tom-" + tag + " Sale Half price" },
                Outside.Pushes.Where(x => x.To.EndsWith(tag)).Select(x => x.To + " " + x.Title + " " + x.Body).OrderBy(x => x));

            var token = service.getFcmTokenByEmail(tom.Email);
            AssertResult(token, true, "Token found");
            Assert.Equal(("tom-" + tag, "tia-" + tag), (Get<string>(token, "Data"), Get<string>(service.getFcmTokenByEmail(tia.Email), "Data")));
            // An unknown email gives a false status and "Not Found".
            AssertResult(service.getFcmTokenByEmail("nobody@mail.example"), false, "Not Found");
        }

        [Fact]
        public void Notification_history_is_paged_newest_first_and_deleted_one_by_one_or_all()
        {
            var tia = TestData.User(TestData.Traveller, "Tia");
            var tom = TestData.User(TestData.Traveller, "Tom");
            long oldest;
            using (var db = new SelriRixEntities())
            {
                for (int i = 1; i <= 3; i++)
                {
                    // The dates are now minus 9, 8 and 7 hours for T1, T2 and T3, so T3 is the
                    // newest.
                    db.NotificationHistories.Add(new NotificationHistory { UId = tia.Id, Title = "T" + i, Body = "B" + i, CreatedDate = DateTime.Now.AddHours(i - 10) });
                }
                // Tom's row shows that the history is filtered by user.
                db.NotificationHistories.Add(new NotificationHistory { UId = tom.Id, Title = "Tom's", Body = "B", CreatedDate = DateTime.Now });
                db.SaveChanges();
                // The id exists only after SaveChanges, so T1 is looked up once the rows are
                // saved.
                oldest = db.NotificationHistories.Single(x => x.Title == "T1").Id;
            }
            IUtilities service = new UtilitiesService();

            var page1 = service.GetNotificationHistory(tia.Id, 1, 2);
            AssertResult(page1, true, "Notification Founds");
            Assert.Equal(new[] { "T3", "T2" }, Data<NotificationHistoryDTO>(page1).Select(x => x.Title));
            // Tia has three rows at two per page, so TotalPage is 2.
            Assert.Equal((2, 1, 2), (Get<int?>(page1, "PageSize"), Get<int?>(page1, "PageNo"), Get<int?>(page1, "TotalPage")));
            // Page 2 holds the single leftover row, the oldest, T1.
            var last = Data<NotificationHistoryDTO>(service.GetNotificationHistory(tia.Id, 2, 2)).Single();
            Assert.Equal((oldest, tia.Id, "T1", "B1"), (last.Id, last.UId, last.Title, last.Body));

            AssertResult(service.DeletNotificationById(oldest), true, "Notification Deleted");
            // Deleting the same id again finds nothing and reports false.
            AssertResult(service.DeletNotificationById(oldest), false, "No Notification Deleted");
            AssertResult(service.DeleteAllNotification(tia.Id), true, "All Notification Deleted");
            // After Tia's rows are cleared her history is empty, while Tom's row survives.
            AssertResult(service.GetNotificationHistory(tia.Id, 1, 2), false, "No Notification Found");
            Assert.Equal("Tom's", Data<NotificationHistoryDTO>(service.GetNotificationHistory(tom.Id, 1, 10)).Single().Title);
        }

        [Fact]
        public void GetTravCounters_counts_operators_travellers_trips_and_reviews()
        {
            var tia = TestData.User(TestData.Traveller, "Tia");
            TestData.User(TestData.Traveller, "Tom");
            TestData.User(TestData.Operator, "Oda");
            var oslo = TestData.Place("Oslo");
            var trip = TestData.Trip(operatorUser.Id, oslo, oslo, "Walk", 10);
            TestData.Trip(operatorUser.Id, oslo, oslo, "Swim", 10);
            // The trip marked IsDelete is not counted, so two trips remain.
            TestData.Trip(operatorUser.Id, oslo, oslo, "Removed", 10, setup: t => t.IsDelete = true);
            using (var db = new SelriRixEntities())
            {
                // The user named Gone is created and then flagged IsDeleted, so travellers count
                // only Tia and Tom. Operators are the class's operator and Oda.
                db.Users.Find(TestData.User(TestData.Traveller, "Gone").Id).IsDeleted = true;
                db.TripReviews.Add(new TripReview { TId = trip.Id, UId = tia.Id, OperatorId = operatorUser.Id, Stars = 4, CreatedDate = DateTime.Now });
                // Both reviews come from Tia on the same trip, and both count, making TotalReviews
                // 2.
                db.TripReviews.Add(new TripReview { TId = trip.Id, UId = tia.Id, OperatorId = operatorUser.Id, Stars = 5, CreatedDate = DateTime.Now });
                db.SaveChanges();
            }

            var result = new UtilitiesService().GetTravCounters();
            AssertResult(result, true, "Counter");
            var counter = Get<TravCounterModel>(result, "Data");
            Assert.Equal((2, 2, 2, 2), (counter.TotalOperators, counter.TotalTrips, counter.TotalTravellers, counter.TotalReviews));
        }

        [Fact]
        public void Cancellation_options_are_added_paged_updated_deactivated_and_deleted_unless_a_trip_uses_them()
        {
            IUtilities service = new UtilitiesService();
            AssertResult(service.AddCancellationOption(Option("Flexible", 0, 1, 0m), 1), true, "Cancellation option added successfully");
            AssertResult(service.AddCancellationOption(Option("Strict", 50, 14, 25.5m), 1), true, "Cancellation option added successfully");
            // A second "Strict" is refused even though its other values differ.
            AssertResult(service.AddCancellationOption(Option("Strict", 10, 1, 0m), 1), false, "A cancellation option with this name already exists");
            // With one option per page, page 1 holds Strict, the later of the two, and page 2
            // holds Flexible, so TotalPage is 2.
            var page1 = service.GetCancellationOptions(1, 1);
            AssertResult(page1, true, "Cancellation options found");
            var strict = Data<CancellationOptionDataModel>(page1).Single();
            Assert.Equal(("Strict", 50, 14, 25.5m, "Strict rule", true), (strict.Name, strict.PercentageToApply, strict.DurationBeforeTripStart, strict.Charges, strict.Description, strict.IsActive));
            Assert.Equal((1, 1, 2), (Get<int?>(page1, "PageSize"), Get<int?>(page1, "PageNo"), Get<int?>(page1, "TotalPage")));
            int flexible = Data<CancellationOptionDataModel>(service.GetCancellationOptions(2, 1)).Single().Id;

            var moderate = Option("Moderate", 25, 7, 10m);
            // Reusing Flexible's id makes the update rename that row to Moderate.
            moderate.Id = flexible;
            AssertResult(service.UpdateCancellationOption(moderate, 1), true, "Cancellation option updated successfully");
            AssertResult(service.ActivateDeactivateCancellationOption(flexible, false, 1), true, "Cancellation option deactivated successfully");
            var updated = Get<CancellationOptionDataModel>(service.GetCancellationOptionById(flexible), "Data");
            // ModifiedDate must be set after the update and the deactivation.
            Assert.Equal(("Moderate", 25, 7, 10m, false, true), (updated.Name, updated.PercentageToApply, updated.DurationBeforeTripStart, updated.Charges, updated.IsActive, updated.ModifiedDate.HasValue));

            var oslo = TestData.Place("Oslo");
            // The trip stores the option's id as text in CancellationPolicy. Deleting that option
            // is refused, and the message names how many trips use it.
            TestData.Trip(operatorUser.Id, oslo, oslo, "Strict trip", 100, setup: t => t.CancellationPolicy = strict.Id.ToString());
            AssertResult(service.DeleteCancellationOption(strict.Id, 1), false, "Cannot delete this cancellation option as it is being used by 1 trip(s)");
            // Flexible, now Moderate, is used by no trip, so it is deleted and can no longer be
            // found.
            AssertResult(service.DeleteCancellationOption(flexible, 1), true, "Cancellation option deleted successfully");
            AssertResult(service.GetCancellationOptionById(flexible), false, "Cancellation option not found");
        }

        [Fact]
        public void Library_images_are_saved_from_uploads_listed_by_page_and_deleted()
        {
            // The uploads run inside WebHost.Instance.Run with the names string. The lambda
            // returns one "message|path" line per name, and these are split apart afterwards.
            string saved = WebHost.Instance.Run(DataDirectory, names =>
            {
                var service = new UtilitiesService();
                return string.Join("\n", names.Split(',').Select(name =>
                {
                    // The file holds bytes 1, 2 and the length of the name; "mountain.jpg" has 12
                    // characters, giving 1, 2, 12. The last argument is stored as Size, and the
                    // same MIME type is passed for both files.
                    var result = service.AddImageToLibrary(WebHost.PostedFile(name, "image/png", new byte[] { 1, 2, (byte)name.Length }), name, "image/png", 3);
                    return Get<string>(result, "Message") + "|" + Get<ImageLibraryDataModel>(result, "Data").ImagePath;
                }));
            }, "beach.png,mountain.jpg");

            var lines = saved.Split('\n').Select(x => x.Split('|')).ToArray();
            Assert.All(lines, x => Assert.Equal("Image saved to library successfully", x[0]));
            // The saved ImagePath is appended to WebHost.Folder to reach the file written for the
            // second upload.
            Assert.Equal(new byte[] { 1, 2, 12 }, File.ReadAllBytes(WebHost.Folder + lines[1][1]));
            // A null posted file is refused before anything is saved.
            AssertResult(new UtilitiesService().AddImageToLibrary(null, "a.png", "image/png", 1), false, "Posted file cannot be null");

            IUtilities service = new UtilitiesService();
            // With one image per page, page 1 holds mountain.jpg, the later upload, and TotalPage
            // is 2.
            var page1 = service.getLibraryImages(1, 1);
            AssertResult(page1, true, "Images found");
            var newest = Data<ImageLibraryDataModel>(page1).Single();
            Assert.Equal(("mountain.jpg", lines[1][1], "image/png", 3), (newest.Name, newest.ImagePath, newest.MimeType, newest.Size));
            Assert.Equal(2, Get<int?>(page1, "TotalPage"));
            AssertResult(service.delLibraryImage(newest.Id), true, "Image has been deleted");
            // Called with its default arguments, the listing returns only beach.png, since
            // mountain.jpg has been deleted.
            Assert.Equal("beach.png", Data<ImageLibraryDataModel>(service.getLibraryImages()).Single().Name);
        }
    }
}
