/*
 * Checks the operator service against rows seeded through the shared helpers. One fact seeds trips
 * that differ in status, owner and deletion flag and lists them by status; the other seeds
 * packages, rules and subscriptions and reads the package summary. Each fact works in the fresh
 * database the base class sets up, so ids count from 1 in insertion order, and results are read
 * through the reflection helpers.
 */
using Buisness.Core.DbContext;
using Buisness.Core.Operator;
using DataEntites.Model;
using DataEntites.Model.Operators;
using Xunit;

namespace BuisnessCore.Tests
{
    public class OperatorServiceTests : OtherTest
    {
        [Fact]
        public void GetOperatorTripsWithStatus_lists_trips_in_that_status()
        {
            // Later and Sooner get ids 1 and 2; the expected listing puts Sooner (id 2) before
            // Later (id 1).
            Trip("Later", 300, 20);
            Trip("Sooner", 200, 5);
            // The completed trip, the deleted trip and otto's trip are the three rows the status 3
            // query must leave out.
            Trip("Done", 100, -10, 1);
            Trip("Deleted", 100, 7, setup: t => t.IsDelete = true);
            Trip("Ottos", 100, 3, by: otto);
            var s = new OperatorService();
            var scheduled = s.GetOperatorTripsWithStatus(olga.Id, 3);
            AssertResult(scheduled, true, "Trip Founds");
            Assert.Equal($"2 Sooner 200 {olga.Id} 3 Schedule,1 Later 300 {olga.Id} 3 Schedule", Show<OperatorTripStatus>(scheduled, x => $"{x.Id} {x.Title} {x.Amount} {x.UId} {x.TripStatusId} {x.TripStatus}"));
            // Olga has no trip in status 5 (Cancel), so the call returns the not-found message.
            AssertResult(s.GetOperatorTripsWithStatus(olga.Id, 5), false, "Trip Not Founds");
        }

        [Fact]
        public void GetOperatorPackageInfo_gives_the_active_package_and_rules()
        {
            // Package creates Silver with a limit of 10; the rules below target PackageId 2, the
            // id Silver is expected to get.
            OperatorPackageServiceTests.Package("Silver", 100, 10);
            foreach (var rule in new[] { "Ten trips a day", "Priority support", "Retired" })
                Add(new PackagesRule { PackageId = 2, RulsContent = rule, IsActive = rule != "Retired" });
            // Olga has an inactive subscription to package 1 and an active one to package 2; only
            // the active one should decide the result, and the inactive Retired rule must not
            // show.
            Add(new SubscriptionPackage { UId = olga.Id, OId = 1 });
            Add(new SubscriptionPackage { UId = olga.Id, OId = 2, IsActive = true });
            var s = new OperatorService();
            var result = s.GetOperatorPackageInfo(olga.Id);
            AssertResult(result, true, "Packages Founds");
            var info = Get<OperatorPackagesInfo>(result, "Data");
            Assert.Equal("Silver 10 You can post 10 trips a day,Ten trips a day,Priority support", $"{info.PackgeName} {info.LimitedTrip} {J(info.PackageDetaisl.ConvertAll(x => Get<string>(x, "PackageName")))}");
            // Otto has no subscription row, yet the expected result is Basic with a limit of 5;
            // Anna, a traveller, gets the not-found result.
            var basic = Get<OperatorPackagesInfo>(s.GetOperatorPackageInfo(otto.Id), "Data");
            Assert.Equal("Basic 5", $"{basic.PackgeName} {basic.LimitedTrip}");
            AssertResult(s.GetOperatorPackageInfo(anna.Id), false, "No Packages Founds");
        }
    }
}
