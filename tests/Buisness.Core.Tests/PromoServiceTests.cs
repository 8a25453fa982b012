/*
 * Exercises the promo service: input checks on code length and dates, creation with a generated
 * key, status switching, and paged listing per user. It also verifies keys both for an operator
 * and for a trip that carries the promo. Promos used for verification are inserted directly
 * through TestData with the key set to the code plus K. That means the service's own key
 * generation shows up only in the creation test.
 */
using Buisness.Core.DbContext;
using Buisness.Core.Promo;
using DataEntites.Model.Promo;
using System;
using Xunit;

namespace BuisnessCore.Tests
{
    public class PromoServiceTests : OtherTest
    {
        [Fact]
        public void AddNewPromo_refuses_codes_of_the_wrong_length()
        {
            var service = new PromoService();

            AssertResult(service.AddNewPromo(null), false, "Values required");
            // Both bounds are tested: two characters is too short and nine is too long.
            AssertResult(service.AddNewPromo(new PromoTbl { PromoCode = "AB" }), false, "Promo should be more than 4 chractors  ");
            AssertResult(service.AddNewPromo(new PromoTbl { PromoCode = "ABCDEFGHI" }), false, "Promo should not be more than 8 chractors  ");
        }

        [Fact]
        public void Promos_are_created_with_a_key_switched_off_and_listed()
        {
            var s = new PromoService();
            Func<User, string, int, object> add = (user, code, percent) => s.AddNewPromo(new PromoTbl { UId = user.Id, PromoCode = code, DiscountPercentage = percent });
            Each(true, "New Promo Code is created", add(olga, "ALPHA", 10), add(olga, "BETA", 20), add(olga, "GAMMA", 30), add(otto, "OTTO", 40));
            // Only the start date is set here, and the refusal names the date rule.
            AssertResult(s.AddNewPromo(new PromoTbl { PromoCode = "LATE", StartDate = DateTime.Today }), false, "Start date should be greater then End date");
            // This switches promo 2 (BETA) off, and the listing below shows it as False.
            AssertResult(s.ChnageStatus(2, false, otto.Id), true, "Promo status updated");
            AssertResult(s.ChnageStatus(9, true, otto.Id), false, "Promo not exist");
            var page = s.GetPromoByUserId(olga.Id, 1, 2);
            AssertResult(page, true, "Promo Code Founds");
            // Page 1 of size 2 holds GAMMA and then BETA. The expected keys fit the first three
            // letters of the code plus the promo id, so GAMMA with id 3 gives GAM3. The paging
            // part "2,1,2" means size 2, page 1, and two pages for three promos.
            Assert.Equal("GAM3 30 True,BET2 20 False 2,1,2", Show<PromoModel>(page, x => $"{x.Promo_Key} {x.DiscountPercentage} {x.IsActive}") + " " + Paging(page));
            // Page 2 holds only the oldest promo, ALPHA.
            Assert.Equal("ALP1", Show<PromoModel>(s.GetPromoByUserId(olga.Id, 2, 2), x => x.Promo_Key));
            AssertResult(s.GetPromoByUserId(anna.Id, 1, 2), false, "Promo Code Not Founds");
        }

        [Fact]
        public void Promos_are_verified_for_the_operator_and_for_a_trip_by_the_key_the_trip_carries()
        {
            // Creates a trip whose PROMO_ID and IS_PROMO_ACTIVE come from the arguments and
            // returns its id.
            Func<PromoTbl, bool, long> trip = (promo, on) => Trip(promo.PromoCode, 500, setup: t => (t.PROMO_ID, t.IS_PROMO_ACTIVE) = (promo.Id, on)).Id;
            TestData.Promo(olga.Id, "LIVE", 10);
            var coast = TestData.Promo(olga.Id, "COAST", 25);
            // SOON starts in three days, GONE ended yesterday and OFF is inactive.
            var soon = TestData.Promo(olga.Id, "SOON", 5, 3);
            var gone = TestData.Promo(olga.Id, "GONE", 50, -10, -1);
            var off = TestData.Promo(olga.Id, "OFF", 30, active: false);
            var s = new PromoService();
            var found = s.VarifyPromo("LIVEK", olga.Id);
            AssertResult(found, true, "Promo Code Founds");
            Assert.Equal("LIVE 10", Show<PromoModel>(found, x => $"{x.PromoCode} {x.DiscountPercentage}"));
            // Each case is refused: an expired promo, an inactive one, another operator's promo, a
            // key the trip's promo does not carry, a trip whose promo flag is off, and the bare
            // code without the K suffix.
            Each(false, "Promo code not valid or expire", s.VarifyPromo("GONEK", olga.Id), s.VarifyPromo("OFFK", olga.Id), s.VarifyPromo("LIVEK", otto.Id),
                s.VerifyPromoTravller("GONEK", trip(gone, true)), s.VerifyPromoTravller("OFFK", trip(off, true)), s.VerifyPromoTravller("LIVEK", trip(coast, true)),
                s.VerifyPromoTravller("COASTK", trip(coast, false)), s.VerifyPromoTravller("COAST", trip(coast, true)));

            // A lower-case key still matches, so the trip check is expected to ignore case.
            found = s.VerifyPromoTravller("coastk", trip(coast, true));
            AssertResult(found, true, "Promo Code Founds");
            Assert.Equal("COAST 25", $"{Get<PromoModel>(found, "Data").PromoCode} {Get<PromoModel>(found, "Data").DiscountPercentage}");
            // A promo that has not started yet gives a message carrying its start date in long
            // form.
            AssertResult(s.VerifyPromoTravller("SOONK", trip(soon, true)), false, "Promo will be applicable on " + soon.StartDate.ToString("MMMM dd, yyyy"));
        }
    }
}
