/*
 * Runs one scenario through the package subscription service. Three subscriptions are created and
 * olga's are listed; one is then reassigned, one removed and missing ids refused. The final table
 * state is checked directly.
 */
using Buisness.Core.DbContext;
using Buisness.Core.PackageSub;
using DataEntites.Model.PackageSub;
using Xunit;

namespace BuisnessCore.Tests
{
    public class PackageSubscriptionServiceTests : OtherTest
    {
        [Fact]
        public void Subscriptions_are_created_listed_changed_and_removed()
        {
            OperatorPackageServiceTests.Package("Silver", 100, 10);
            var s = new PackageSubscriptionService();
            Each(true, "New Subscription has been Created", s.NewSubscription(new PackageSubModel { OId = 2, UId = olga.Id }), s.NewSubscription(new PackageSubModel { OId = 1, UId = olga.Id }),
                s.NewSubscription(new PackageSubModel { OId = 2, UId = otto.Id }));
            var list = new PackageSubscriptionService().GetSubPackagesByUser(olga.Id);
            AssertResult(list, true, "User Packages");
            // Olga's two subscriptions are expected as id 1 (package 2, Silver) followed by id 2
            // (package 1, Basic).
            Assert.Equal("1 2 Olga Operator Silver,2 1 Olga Operator Basic", Show<PackageSubModel>(list, x => $"{x.Id} {x.OId} {x.UserName} {x.PackageName}"));

            AssertResult(s.UpdatePackageSubscription(new PackageSubModel { Id = 3, OId = 1, UId = ben.Id }), true, "Package has been updated");
            AssertResult(s.RemovePacakgeSubscription(1), true, "Package has been remvoed");
            // Id 9 does not exist, so both update and remove give the same not-found message.
            Each(false, "Package not Found", s.UpdatePackageSubscription(new PackageSubModel { Id = 9 }), s.RemovePacakgeSubscription(9));
            // After the update and the removal only rows 2 and 3 remain, both with IsActive False;
            // row 3 now belongs to Ben with package 1.
            Assert.Equal($"2 1 {olga.Id} False,3 1 {ben.Id} False", Rows<SubscriptionPackage>(x => $"{x.Id} {x.OId} {x.UId} {x.IsActive}"));
        }
    }
}
