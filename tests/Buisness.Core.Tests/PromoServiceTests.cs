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
            AssertResult(service.AddNewPromo(new PromoTbl { PromoCode = "AB" }), false, "Promo should be more than 4 chractors  ");
            AssertResult(service.AddNewPromo(new PromoTbl { PromoCode = "ABCDEFGHI" }), false, "Promo should not be more than 8 chractors  ");
        }

        [Fact]
        public void Promos_are_created_with_a_key_switched_off_and_listed()
        {
            var s = new PromoService();
            Func<User, string, int, object> add = (user, code, percent) => s.AddNewPromo(new PromoTbl { UId = user.Id, PromoCode = code, DiscountPercentage = percent });
            Each(true, "New Promo Code is created", add(olga, "ALPHA", 10), add(olga, "BETA", 20), add(olga, "GAMMA", 30), add(otto, "OTTO", 40));
            AssertResult(s.AddNewPromo(new PromoTbl { PromoCode = "LATE", StartDate = DateTime.Today }), false, "Start date should be greater then End date");
            AssertResult(s.ChnageStatus(2, false, otto.Id), true, "Promo status updated");
            AssertResult(s.ChnageStatus(9, true, otto.Id), false, "Promo not exist");
            var page = s.GetPromoByUserId(olga.Id, 1, 2);
            AssertResult(page, true, "Promo Code Founds");
            Assert.Equal("GAM3 30 True,BET2 20 False 2,1,2", Show<PromoModel>(page, x => $"{x.Promo_Key} {x.DiscountPercentage} {x.IsActive}") + " " + Paging(page));
            Assert.Equal("ALP1", Show<PromoModel>(s.GetPromoByUserId(olga.Id, 2, 2), x => x.Promo_Key));
            AssertResult(s.GetPromoByUserId(anna.Id, 1, 2), false, "Promo Code Not Founds");
        }

        [Fact]
        public void Promos_are_verified_for_the_operator_and_for_a_trip()
        {
            var trip = Trip("Coast", 500);
            Promo(olga.Id, "LIVE", 10);
            Promo(olga.Id, "COAST", 25);
            var soon = Promo(olga.Id, "SOON", 5, 3);
            Promo(olga.Id, "GONE", 50, -10, -1);
            Promo(olga.Id, "OFF", 30, active: false);
            Promo(otto.Id, "OTTO", 40);
            var s = new PromoService();
            var found = s.VarifyPromo("LIVEK", olga.Id);
            AssertResult(found, true, "Promo Code Founds");
            Assert.Equal("LIVE 10", Show<PromoModel>(found, x => $"{x.PromoCode} {x.DiscountPercentage}"));
            Each(false, "Promo code not valid or expire", s.VarifyPromo("GONEK", olga.Id), s.VarifyPromo("OFFK", olga.Id), s.VarifyPromo("LIVEK", otto.Id),
                s.VerifyPromoTravller("GONE", trip.Id), s.VerifyPromoTravller("OFF", trip.Id), s.VerifyPromoTravller("OTTO", trip.Id));

            found = s.VerifyPromoTravller("COAST", trip.Id);
            AssertResult(found, true, "Promo Code Founds");
            Assert.Equal("COAST 25", $"{Get<PromoModel>(found, "Data").PromoCode} {Get<PromoModel>(found, "Data").DiscountPercentage}");
            AssertResult(s.VerifyPromoTravller("SOON", trip.Id), false, "Promo will be applicable on " + soon.StartDate.ToString("MMMM dd, yyyy"));
        }
    }
}
