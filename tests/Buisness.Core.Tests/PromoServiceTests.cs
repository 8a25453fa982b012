using Buisness.Core.DbContext;
using Buisness.Core.Promo;
using Xunit;

namespace BuisnessCore.Tests
{
    public class PromoServiceTests : ServiceTest
    {
        [Fact]
        public void AddNewPromo_refuses_codes_of_the_wrong_length()
        {
            var service = new PromoService();

            AssertResult(service.AddNewPromo(null), false, "Values required");
            AssertResult(service.AddNewPromo(new PromoTbl { PromoCode = "AB" }), false, "Promo should be more than 4 chractors  ");
            AssertResult(service.AddNewPromo(new PromoTbl { PromoCode = "ABCDEFGHI" }), false, "Promo should not be more than 8 chractors  ");
        }
    }
}
