/*
 * Checks the operator package service: subscription plans with their discounted prices, operator
 * subscriptions and the mails they send, boost package subscriptions by user, and boost packages
 * and promo codes. Rows are seeded through the inherited Add and through seeding helpers from
 * BoostTripServiceTests. Results and table contents are compared as text built by small lambdas.
 */
using Buisness.Core.DbContext;
using Buisness.Core.OperatorPackages;
using DataEntites.Model.OperatorPackages;
using System;
using System.Linq;
using Xunit;

namespace BuisnessCore.Tests
{
    public class OperatorPackageServiceTests : OtherTest
    {
        /// <summary>
        /// Seeds a plan with only a name, price and trip limit. It is static and internal, so it
        /// can be called without an instance of this class.
        /// </summary>
        internal static OperatorPackage Package(string name, int price, int limit) => Add(new OperatorPackage { Name = name, Price = price, LimitaionTrips = limit });

        [Fact]
        public void Packages_are_administered_and_listed_with_current_prices()
        {
            var s = new OperatorPackageService();
            Each(true, "New Packages created", s.AddNewPackage(new OperatorPackagesModel { Name = "Silver", Price = 100, LimitaionTrips = 10, Discount = 20, Details = "Ten a day" }),
                s.AddNewPackage(new OperatorPackagesModel { Name = "Gold", Price = 200, LimitaionTrips = 20 }), s.UpdatePackage(new OperatorPackagesModel { Id = 2, Name = "Silver+", LimitaionTrips = 12 }));
            // AddNewPackage with a non-zero Id updates that row and replies "Package upated".
            // CurrentPrice is the price less its Discount percent, so 250 with 10 gives 225, and
            // 100 with 20 gives the 80 shown below.
            AssertResult(s.AddNewPackage(new OperatorPackagesModel { Id = 3, Name = "Gold+", Price = 250, LimitaionTrips = 25, Discount = 10 }), true, "Package upated");
            // The package deleted here is missing from the list below.
            AssertResult(s.DeleteOperatorPackage(1, otto.Id), true, "Package Deleted");
            AssertResult(s.UpdatePackage(new OperatorPackagesModel { Id = 9 }), false, "No Package Avaiable for given Id");
            Assert.Equal("2 Silver+ 12 80 Ten a day,3 Gold+ 25 225 ", Show<OperatorPackagesModel>(new OperatorPackageService().GetAllPackages(), x => $"{x.Id} {x.Name} {x.LimitaionTrips} {x.CurrentPrice} {x.Details}"));
            var one = s.GetOperatorPackageById(3);
            AssertResult(one, true, "Packages");
            var g = Get<OperatorPackagesModel>(one, "Data");
            // IS_Discount is expected to be True when a discount is set.
            Assert.Equal("Gold+ 250 225 10 True", $"{g.Name} {g.Price} {g.CurrentPrice} {g.Discount} {g.IS_Discount}");
            AssertResult(s.GetOperatorPackageById(9), false, "No Package Found");
        }

        [Fact]
        public void PackageSubscription_replaces_the_active_package_and_mails()
        {
            Package("Silver", 100, 10);
            Package("Gold", 200, 20);
            var s = new OperatorPackageService();
            // These are three subscriptions: two packages for olga and one for otto. All three
            // share the same success reply.
            Each(true, "Your subscription request send to Admin for review, Package will be active when you payment is done.", s.PackageSubscription(2, olga.Id), s.PackageSubscription(3, olga.Id), s.PackageSubscription(3, otto.Id));
            // A repeated subscription is refused even though that earlier subscription is no
            // longer active.
            AssertResult(s.PackageSubscription(2, olga.Id), false, "Package Already in your subscription list");
            // Subscribing again deactivates the user's earlier subscription, so only the newest
            // one per user is active. Payment stays false on all of them.
            Assert.Equal($"{olga.Id} 2 False False,{olga.Id} 3 True False,{otto.Id} 3 True False", Rows<SubscriptionPackage>(x => $"{x.UId} {x.OId} {x.IsActive} {x.IS_Payment}"));
            var mails = MailsTo(olga.Email);
            // The mails arrive in subscription order, and each lists the name, price and trip
            // limit of the package.
            Assert.Contains("<li>Package: Silver</li><li>Price: 100</li><li>Trips: 10</li>", mails[0]);
            Assert.Contains("<li>Package: Gold</li><li>Price: 200</li><li>Trips: 20</li>", mails[1]);
        }

        [Fact]
        public void GetBoostPackageByUser_pages_the_users_boost_subscriptions()
        {
            BoostTripServiceTests.Sub(BoostTripServiceTests.Boost("Boost 5", 50, 5).Id, olga.Id, 3, true);
            BoostTripServiceTests.Sub(BoostTripServiceTests.Boost("Boost 10", 90, 10).Id, olga.Id, 10, false);
            BoostTripServiceTests.Sub(2, olga.Id, 10, true, deleted: true);
            BoostTripServiceTests.Sub(2, otto.Id, 10, true);
            var s = new OperatorPackageService();
            Func<int, string> show = n => Show<BoostPackagesUserModal>(s.GetBoostPackageByUser(olga.Id, n, 1), x => $"{x.Id} {x.UId} {x.Title} {x.BoostCode} {x.TotalBoostTrips} {x.RemningBoostTrips} {x.IS_Active} {x.IS_Payment}");
            var page = s.GetBoostPackageByUser(olga.Id, 1, 1);
            AssertResult(page, true, "Boost Packages Found");
            Assert.Equal("1,1,2", Paging(page));
            // With a page size of 1, the newest subscription comes first. The deleted subscription
            // and otto's subscription are not listed.
            Assert.Equal($"2 {olga.Id} Boost 10 2 10 10 True False|1 {olga.Id} Boost 5 1 5 3 True True", show(1) + "|" + show(2));
            // A user with no boost subscriptions gets a failure reply.
            AssertResult(s.GetBoostPackageByUser(anna.Id, 1, 10), false, "Boost Packages Not Found");
        }

        [Fact]
        public void Boost_packages_and_promos_are_administered()
        {
            var s = new OperatorPackageService();
            Each(true, "Boost Package Added", s.AddBoostPackage(new BoostPackage { Title = "Boost 5", Price = 50 }, olga.Id), s.AddBoostPackage(new BoostPackage { Title = "Boost 10" }, olga.Id));
            AssertResult(s.UpdateBoostPackage(new BoostPackage { Id = 2, Title = "Boost 12", Price = 99, Discount = 5 }, otto.Id), true, "Boost Package Updated");
            AssertResult(s.UpdateBoostStatus(false, 2, otto.Id), true, "Boost Pacakge Status Updated");
            AssertResult(s.DeleteBoostPackage(1, otto.Id), true, "Package Deleted");
            AssertResult(s.UpdateBoostPackage(new BoostPackage { Id = 9 }, otto.Id), false, "Id not Valid");
            // Deletion is soft: "Boost 5" stays in the table with IsDeleted True. The status
            // update leaves "Boost 12" inactive, and ModifyBy records the last editor.
            Assert.Equal($"Boost 5 50 True True {otto.Id},Boost 12 99 False False {otto.Id}", Rows<BoostPackage>(x => $"{x.Title} {x.Price} {x.IsDeleted} {x.IsActive} {x.ModifyBy}"));

            // Discount is set to the code's length, so "SPRING" gives 6 and "SUMMER22" gives 8.
            Func<long, string, BoostPackagesPromo> promo = (id, code) => new BoostPackagesPromo { Id = id, PromoCode = code, Discount = code.Length, EndDate = DateTime.Today.AddDays(5) };
            Each(true, "Promo code added", s.AddBoostPromo(promo(0, "SPRING"), olga.Id), s.AddBoostPromo(promo(0, "SUMMER"), olga.Id));
            // A code that duplicates a live promo is refused.
            AssertResult(s.AddBoostPromo(promo(0, "SPRING"), olga.Id), false, "Promo Code Already Exsit");
            AssertResult(s.UpdateBoostPromo(promo(2, "SUMMER22"), otto.Id), true, "Promo code updated");
            AssertResult(s.DeletePromoPackage(1, otto.Id), true, "Promo Code Deleted");
            // After the soft delete, the same code can be added again, which yields a third row
            // while the deleted one remains.
            AssertResult(s.AddBoostPromo(promo(0, "SPRING"), olga.Id), true, "Promo code added");
            Assert.Equal("SPRING 6 True,SUMMER22 8 False,SPRING 6 False", Rows<BoostPackagesPromo>(x => $"{x.PromoCode} {x.Discount} {x.Is_Delete}"));
        }
    }
}
