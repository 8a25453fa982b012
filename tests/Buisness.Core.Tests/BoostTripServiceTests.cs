/*
 * Tests the boost service: pricing a package with a promo code, subscribing, checking pins, and
 * the admin calls for promos and packages. The static helpers insert rows directly and return them
 * with their ids, which are then passed to the service. Literal ids such as 1, 2 or 3 assume those
 * rows were the first ones added in the test. Results are compared as joined strings built from
 * the data returned under the result.
 */
using Buisness.Core.BoostTrip;
using Buisness.Core.DbContext;
using DataEntites.Model.BoostPromo;
using DataEntites.Model.BoostTrip;
using System;
using System.Linq;
using Xunit;

namespace BuisnessCore.Tests
{
    public class BoostTripServiceTests : OtherTest
    {
        /// <summary>
        /// The promo is active and valid from yesterday until nine days ahead.
        /// </summary>
        internal static BoostPackagesPromo BoostPromo(string code, int discount) =>
            Add(new BoostPackagesPromo { PromoCode = code, Discount = discount, StartDate = DateTime.Today.AddDays(-1), EndDate = DateTime.Today.AddDays(9), IsActive = true });

        /// <summary>
        /// Is_Promo and PromoId are set only when a promo is given.
        /// </summary>
        internal static BoostPackage Boost(string title, double price, int trips, int? discount = null, BoostPackagesPromo promo = null) =>
            Add(new BoostPackage { Title = title, Price = price, NoTrips = trips, Discount = discount, Is_Promo = promo != null, PromoId = promo?.Id, IsActive = true });

        /// <summary>
        /// left is the number of boost trips remaining. The subscription is active, and paid and
        /// deleted are set from the arguments; the new id is returned.
        /// </summary>
        internal static long Sub(long packageId, long userId, int left, bool paid, bool deleted = false) =>
            Add(new BoostPackageSubscription { BoostPackageId = packageId, UId = userId, RemningBoostTrips = left, IS_Payment = paid, IS_Active = true, IS_Delted = deleted, CreatedDate = DateTime.Now }).Id;

        [Fact]
        public void A_boost_package_is_priced_with_a_live_promo_and_subscribed_with_both_discounts()
        {
            var promo = BoostPromo("SPRING", 20);
            Boost("Boost 5", 100, 5, 10, promo);
            Boost("Boost 8", 80, 8, null, BoostPromo("SUMMER", 50));
            var s = new BoostTripService();
            var found = s.GetBoostPinDetails("SPRING", 1);
            AssertResult(found, true, "Boost Promo Found");
            // Boost 5 costs 100. Its package discount of 10 gives a Price of 90, and the 20 promo
            // gives a CurrentPrice of 72. Boost 8 has no package discount, so 80 with 50 off gives
            // 40. "summer" finds SUMMER regardless of case.
            Assert.Equal("1 Boost 5 20 90 72,2 Boost 8 50 80 40", J(new[] { found, s.GetBoostPinDetails("summer", 2) }.Select(r => Get<BoostPromoModal>(r, "Data")).Select(m => $"{m.BoostPackageId} {m.Title} {m.Discount} {m.Price} {m.CurrentPrice}")));
            // A promo code is valid only for its own package, so SPRING is refused for package 2.
            AssertResult(s.GetBoostPinDetails("SPRING", 2), false, "Your boost promo is invalid");
            Func<User, string, object> subscribe = (user, code) => s.BoostPackageSubscription(new BoostPackageSubModel { BoostPackageId = 1, UId = user.Id, IS_Promo = code != null, PromoCode = code });
            // The trailing space in the code is still accepted.
            var first = subscribe(olga, "SPRING ");
            Each(true, "Boost Package Subscribed! A detail invoice with payment option is sent to your email.", first, subscribe(otto, null));
            Assert.Equal(1, Get<SubscirptionResponse>(first, "Data").Id);
            // TotalAmmount stays at the list price of 100. CurrentAmmount is 72 with both
            // discounts and 90 with the package discount alone, and payment starts as false.
            Assert.Equal($"{olga.Id} 72 100 5 False,{otto.Id} 90 100 5 False", Rows<BoostPackageSubscription>(x => $"{x.UId} {x.CurrentAmmount} {x.TotalAmmount} {x.RemningBoostTrips} {x.IS_Payment}"));
            Assert.Contains("<li>Package Discount: 10</li><li>Promo Discount: 20</li><li>Amount: 72</li><li>Boost Trips: 5</li>", MailsTo(olga.Email).Single());
            Assert.Contains("<li>Amount: 90</li>", MailsTo(otto.Email).Single());
            // A second subscription by the same user to the same package is refused.
            AssertResult(subscribe(otto, null), false, "You already have subscription of given package");
            // Deactivating the promo makes both subscribing with it and looking it up fail.
            s.UpdateStatus(false, promo.Id, olga.Id);
            AssertResult(subscribe(anna, "SPRING"), false, "Promo Code Not Active or Invalid");
            AssertResult(s.GetBoostPinDetails("SPRING", 1), false, "Your boost promo is invalid");
        }

        [Fact]
        public void Boost_pins_need_a_paid_subscription_with_trips_left()
        {
            // Rows: paid with 2 trips left, paid with none left, unpaid with 5 left, and a deleted
            // one for otto. Sub(1, …) relies on Boost 5 being package 1.
            long paid = Sub(Boost("Boost 5", 50, 5).Id, olga.Id, 2, true), used = Sub(1, olga.Id, 0, true), unpaid = Sub(1, olga.Id, 5, false), deleted = Sub(1, otto.Id, 3, true, true);
            var s = new BoostTripService();
            AssertResult(s.VarifyBoostPin(paid, olga.Id), true, "Your pin is valid");
            AssertResult(s.VarifyBoostPin(unpaid, olga.Id), false, "Your pin is not valid");
            // An unpaid subscription is refused as invalid even with trips left, while a paid one
            // with none left gets the limit message.
            AssertResult(s.VarifyBoostPin(used, olga.Id), false, "You cannot boost anymore by using given pin.Limit Reached");
            AssertResult(s.BoostPakageVarificationDetails(paid, olga.Id), true, "Boost Package is valid");
            AssertResult(s.BoostPakageVarificationDetails(deleted, otto.Id), false, "Boost Code is not vaild");
        }

        [Fact]
        public void Boost_promos_are_administered_and_listed_newest_first()
        {
            var s = new BoostTripService();
            // Promos added without an Id are listed newest first.
            Each(true, "Boost Promo has been updated", new[] { "SPRING", "SUMMER", "AUTUMN" }.Select(code => s.AddNewBoostPromo(new BoostPackagesPromo { PromoCode = code, Discount = 10 })).ToArray());
            Assert.Equal("AUTUMN,SUMMER,SPRING", Show<BoostPromo>(s.GetAllPromo(), x => x.PromoCode));
            // Id 1 renames SPRING to SPRING2 with discount 15. Id 2 is then deactivated and id 3
            // deleted, which drops it from the list. The unknown Id 9 is refused.
            AssertResult(s.AddNewBoostPromo(new BoostPackagesPromo { Id = 1, PromoCode = "SPRING2", Discount = 15 }), true, "Boost Promo has been updated");
            AssertResult(s.UpdateStatus(false, 2, otto.Id), true, "Promo status updated");
            AssertResult(s.DeletePromo(3, otto.Id), true, "Promo has been deleted");
            AssertResult(s.AddNewBoostPromo(new BoostPackagesPromo { Id = 9 }), false, "Promo not exist, no any update commit");
            // SPRING2 stays active even though its update passed no IsActive value.
            Assert.Equal("SUMMER 10 False,SPRING2 15 True", Show<BoostPromo>(new BoostTripService().GetAllPromo(), x => $"{x.PromoCode} {x.Discount} {x.IsActive}"));
        }

        [Fact]
        public void Boost_packages_are_administered_and_listed_with_their_promo_codes()
        {
            BoostPromo("SPRING", 20);
            var s = new BoostTripService();
            // With no packages, the listing fails with "No Packages Found".
            AssertResult(s.GetAllBoostPackages(), false, "No Packages Found");
            // Adds three packages, the third being "Gone" with id 3, then updates id 2 to Boost
            // 12.
            Each(true, "Boost Package has been updated", s.AddUpdateNewBoostPackage(new BoostTripModel { Title = "Boost 5", Price = 50, NoTrips = 5, Discount = 10, PromoId = 1 }),
                s.AddUpdateNewBoostPackage(new BoostTripModel { Title = "Boost 10", Price = 90, NoTrips = 10 }), s.AddUpdateNewBoostPackage(new BoostTripModel { Title = "Gone" }),
                s.AddUpdateNewBoostPackage(new BoostTripModel { Id = 2, Title = "Boost 12", Price = 99, NoTrips = 12 }));
            AssertResult(s.AddUpdateNewBoostPackage(null), false, "Boost Package Value required");
            AssertResult(s.DeleteBoostPackage(3, olga.Id), true, "Boost Package Deleted");
            // The default listing holds only package 1, with code BOOST-1 and its promo's code.
            // The deleted package 3 is absent.
            Assert.Equal("BOOST-1 50 5 10 True SPRING", Show<BoostTripModel>(s.GetAllBoostPackages(), x => $"{x.BoostCode} {x.Price} {x.NoTrips} {x.Discount} {x.Is_Promo} {x.PromoCode}"));
            var web = s.GetAllBoostPackages("web");
            AssertResult(web, true, "Packages Found");
            // The "web" listing also returns package 2 as updated, showing IsActive false for it
            // and true for package 1.
            Assert.Equal("1 Boost 5 True,2 Boost 12 99 12 False False", Show<BoostTripModel>(web, x => x.Id == 1 ? $"1 {x.Title} {x.IsActive}" : $"{x.Id} {x.Title} {x.Price} {x.NoTrips} {x.Is_Promo} {x.IsActive}"));
        }
    }
}
