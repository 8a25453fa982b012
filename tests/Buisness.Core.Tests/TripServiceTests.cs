using Buisness.Core.DbContext;
using Buisness.Core.Trip;
using DataEntites.Model.Trip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace BuisnessCore.Tests
{
    public class TripServiceTests : ServiceTest
    {
        private readonly User operatorUser;
        private readonly VisitPlace from;
        private readonly VisitPlace to;

        public TripServiceTests()
        {
            operatorUser = TestData.User(TestData.Operator, "Olga Operator");
            from = TestData.Place("Oslo");
            to = TestData.Place("Tromso");
        }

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
            trip.tripPrices.ActualAmount = amount;
            var day = new IternaryPlan { DayName = "1" };
            day.DayPlan.Add(new DataEntites.Model.Trip.DayPlan { TaskDetaisl = "Arrive in Tromso" });
            day.DayPlan.Add(new DataEntites.Model.Trip.DayPlan { TaskDetaisl = "Husky ride" });
            trip.IternaryPlan.Add(day);
            trip.IternaryPlan.Add(new IternaryPlan { DayName = "2" });
            trip.TripImages.Add(new TripImages { ImageUrl = "/Trip/TripImage/a.jpg" });
            trip.TripImages.Add(new TripImages { ImageUrl = "/Trip/TripImage/b.jpg" });
            return trip;
        }

        [Fact]
        public void Addtrip_stores_the_trip_with_its_itinerary_facilities_images_and_status()
        {
            ITrip service = new TripService();
            var result = service.Addtrip(NewTrip("Arctic Week", 1200), operatorUser.Id);
            AssertResult(result, true, "Trip posted successfully");

            using (var db = new SelriRixEntities())
            {
                long id = Get<long>(result, "Id");
                var trip = db.Trips.Single(x => x.User.FullName == "Olga Operator");
                Assert.Equal(id, trip.Id);
                Assert.Equal(1200, trip.Amount);
                Assert.Equal(new[] { "1", "2" }, trip.Iternaryplans.Select(x => x.DyaNumber).OrderBy(x => x));
                Assert.Equal(new[] { "Arrive in Tromso", "Husky ride" }, trip.Iternaryplans.Single(x => x.DyaNumber == "1").DayPlans.Select(x => x.TaskDetails).OrderBy(x => x));
                Assert.Equal("Guide, Sauna", trip.Facilties.Single().FacalitiesList);
                Assert.Equal(2, trip.TripImages.Count);
                Assert.Equal(3, trip.TripCurrentStatus.Single(x => x.IsAcive == true).TripStatusId);
            }
            Assert.Contains("Title: Arctic Week", MailsTo(operatorUser.Email).Single());
        }

        [Fact]
        public void Addtrip_rolls_back_the_boost_code_use_when_the_trip_is_refused()
        {
            long boostCode;
            using (var db = new SelriRixEntities())
            {
                var package = db.BoostPackages.Add(new BoostPackage { Title = "Boost 3", NoTrips = 3, Price = 30, IsActive = true, CreatedDate = DateTime.Now, ModifyDate = DateTime.Now });
                var subscription = db.BoostPackageSubscriptions.Add(new BoostPackageSubscription { BoostPackage = package, UId = operatorUser.Id, RemningBoostTrips = 3, IS_Active = true, CreatedDate = DateTime.Now, ModifyDate = DateTime.Now });
                db.SaveChanges();
                boostCode = subscription.Id;
            }
            var trip = NewTrip("Boosted", 900);
            trip.IsBoost = true;
            trip.Boost_Code = boostCode;
            trip.TripBasicInfo.CategoriesId = 0;

            AssertResult(new TripService().Addtrip(trip, operatorUser.Id), false, "Trip Categories Required");

            using (var db = new SelriRixEntities())
            {
                Assert.Equal(3, db.BoostPackageSubscriptions.Find(boostCode).RemningBoostTrips);
                Assert.Empty(db.Trips);
            }
        }
    

        [Fact]
        public void Temporary_trip_images_are_saved_under_the_web_folder_and_deleted_again()
        {
            string path = WebHost.Instance.Run(DataDirectory, image =>
                Get<string>(new TripService().TempTripImageUpload(image, "mobile", 7), "Message"), Convert.ToBase64String(new byte[] { 1, 2, 3 }));

            Assert.StartsWith("/Trip/TripImage/7/", path);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(WebHost.Folder + path));
            string deleted = WebHost.Instance.Run(DataDirectory, file => Get<string>(new TripService().DeleteTempTripImage(file), "Message"), path);
            Assert.Equal("Image deleted to server", deleted);
            Assert.False(File.Exists(WebHost.Folder + path));
        }
    }
}
