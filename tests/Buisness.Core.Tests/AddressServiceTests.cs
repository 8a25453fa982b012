/*
 * Tests the address service's catalogue of countries, provinces and cities: adding, updating,
 * listing by parent, refusing duplicate names, refusing deletes while dependents remain, and
 * reading a user's address. The Country, Province and City helpers create rows through the service
 * and take each new id from the model returned under the result's Data member. Visit places and
 * addresses are written directly through a context, because the service has no add call for them.
 * Several tests use a second AddressService instance to read back what the first one wrote.
 */
using Buisness.Core.Address;
using Buisness.Core.DbContext;
using DataEntites.Model.Address;
using System.Linq;
using Xunit;

namespace BuisnessCore.Tests
{
    public class AddressServiceTests : ServiceTest
    {
        [Fact]
        public void Countries_provinces_and_cities_are_added_and_listed_back()
        {
            var service = new AddressService();
            AssertResult(service.AddUpdateCountry(new CountryDataModel { Name = "Norway", CountryCode = "NO" }), true, "Country added successfully");
            AssertResult(service.AddUpdateCountry(new CountryDataModel { Name = "Chile" }), true, "Country added successfully");
            // The first test does not use the helpers, so the new country's id is found by listing
            // the countries and matching on the name.
            int norway = service.GetCountries().Single(x => x.Name == "Norway").Id;
            AssertResult(service.AddUpdateProvince(new ProvinceDataModel { Name = "Vestland", CountryId = norway }), true, "Province added successfully");
            int vestland = service.GetProvincesbyCountryId(norway).Single().Id;
            AssertResult(service.AddUpdateCity(new CityDataModel { Name = "Bergen", ProvinceId = vestland }), true, "City added successfully");
            AssertResult(service.AddUpdateCity(new CityDataModel { Name = "Voss", ProvinceId = vestland }), true, "City added successfully");

            Assert.Equal(new[] { "Chile", "Norway" }, service.GetCountries().Select(x => x.Name).OrderBy(x => x));
            Assert.Equal("NO", service.GetCountries().Single(x => x.Name == "Norway").CountryCode);
            Assert.Equal(new[] { "Bergen", "Voss" }, service.GetCityByProvinceId(vestland).Select(x => x.Name).OrderBy(x => x));
            // Names are compared without regard to case, so "norway" clashes with the existing
            // "Norway" and the add is refused.
            AssertResult(service.AddUpdateCountry(new CountryDataModel { Name = "norway" }), false, "Country with this name already exists");
        }

        /// <summary>
        /// Adds a country by name and returns the id of the added model carried in the result. The
        /// two helpers below do the same for a province and a city.
        /// </summary>
        private static int Country(AddressService s, string name) => Get<CountryDataModel>(s.AddUpdateCountry(new CountryDataModel { Name = name }), "Data").Id;

        private static int Province(AddressService s, string name, int country) => Get<ProvinceDataModel>(s.AddUpdateProvince(new ProvinceDataModel { Name = name, CountryId = country }), "Data").Id;

        private static int City(AddressService s, string name, int province) => Get<CityDataModel>(s.AddUpdateCity(new CityDataModel { Name = name, ProvinceId = province }), "Data").Id;

        [Fact]
        public void Countries_provinces_and_cities_are_updated_and_listed_by_parent()
        {
            var service = new AddressService();
            int norway = Country(service, "Norway"), sweden = Country(service, "Sweden");
            int vestland = Province(service, "Vestland", norway), skane = Province(service, "Skane", norway);
            int bergen = City(service, "Bergen", vestland), malmo = City(service, "Malmo", vestland);

            // A model with a non-zero Id updates that row in place. Here the country is renamed
            // and gets a code and dialling code 47.
            AssertResult(service.AddUpdateCountry(new CountryDataModel { Id = norway, Name = "Noreg", CountryCode = "NO", DailingCode = 47 }), true, "Country updated successfully");
            // Updating with a different parent id moves the row: Skane moves under Sweden, then
            // Malmo moves under Skane.
            AssertResult(service.AddUpdateProvince(new ProvinceDataModel { Id = skane, Name = "Skane", CountryId = sweden }), true, "Province updated successfully");
            AssertResult(service.AddUpdateCity(new CityDataModel { Id = malmo, Name = "Malmo", ProvinceId = skane }), true, "City updated successfully");
            // The city name check runs within the target province and ignores case. Renaming
            // Bergen to "malmo" under Skane clashes with Malmo, which now sits there.
            AssertResult(service.AddUpdateCity(new CityDataModel { Id = bergen, Name = "malmo", ProvinceId = skane }), false, "City with this name already exists in this province");

            var reader = new AddressService();
            var noreg = reader.GetCountries().Single(x => x.Id == norway);
            Assert.Equal(("Noreg", "NO", 47), (noreg.Name, noreg.CountryCode, noreg.DailingCode));
            // Each row is rendered as name plus parent id and then sorted. This confirms both
            // moves, and that Bergen and Vestland kept their original parents.
            Assert.Equal(new[] { "Skane " + sweden, "Vestland " + norway }, reader.GetProvinces().Select(x => x.Name + " " + x.CountryId).OrderBy(x => x));
            Assert.Equal(new[] { "Bergen " + vestland, "Malmo " + skane }, reader.GetCity().Select(x => x.Name + " " + x.ProvinceId).OrderBy(x => x));
        }

        [Fact]
        public void Deleting_is_refused_while_provinces_cities_addresses_or_places_remain()
        {
            var service = new AddressService();
            int norway = Country(service, "Norway"), vestland = Province(service, "Vestland", norway);
            int bergen = City(service, "Bergen", vestland), voss = City(service, "Voss", vestland);
            var user = TestData.User(TestData.Traveller, "Vera");
            // Bergen gets a visit place and Voss gets an address, so each city is blocked by a
            // different kind of dependent. The address row is keyed by the user's id.
            using (var db = new SelriRixEntities())
            {
                db.VisitPlaces.Add(new VisitPlace { Place = "Bryggen", CityId = bergen });
                db.Addresses.Add(new Buisness.Core.DbContext.Address { Id = user.Id, ResidentialAddress = "Main St 1", CityId = voss });
                db.SaveChanges();
            }

            // Refusals go top-down. The country is blocked by its province and the province by its
            // cities. Each city is blocked by its own dependent: visit places for Bergen,
            // addresses for Voss.
            AssertResult(service.DeleteCountry(norway), false, "Cannot delete country. It has associated provinces. Please delete provinces first.");
            AssertResult(service.DeleteProvince(vestland), false, "Cannot delete province. It has associated cities. Please delete cities first.");
            AssertResult(service.DeleteCity(bergen), false, "Cannot delete city. It has associated visit places. Please delete visit places first.");
            AssertResult(service.DeleteCity(voss), false, "Cannot delete city. It has associated addresses. Please delete addresses first.");
            // Both dependent tables are cleared with raw SQL. After that, the deletes succeed
            // bottom-up, and the deleted country no longer appears in the list.
            new SelriRixEntities().Database.ExecuteSqlCommand("DELETE FROM VisitPlace; DELETE FROM Address");
            AssertResult(service.DeleteCity(bergen), true, "City deleted successfully");
            AssertResult(service.DeleteCity(voss), true, "City deleted successfully");
            AssertResult(service.DeleteProvince(vestland), true, "Province deleted successfully");
            AssertResult(service.DeleteCountry(norway), true, "Country deleted successfully");
            Assert.Empty(new AddressService().GetCountries());
        }

        [Fact]
        public void DeleteCountry_is_refused_while_a_live_city_sits_under_a_deleted_province()
        {
            // The province is deleted first, yet a city is still added under its id. The country
            // delete must therefore find cities through a province that is already deleted.
            var service = new AddressService();
            int norway = Country(service, "Norway"), vestland = Province(service, "Vestland", norway);
            AssertResult(service.DeleteProvince(vestland), true, "Province deleted successfully");
            AssertResult(service.AddUpdateCity(new CityDataModel { Name = "Bergen", ProvinceId = vestland }), true, "City added successfully");

            AssertResult(service.DeleteCountry(norway), false, "Cannot delete country. It has associated cities. Please delete cities first.");
        }

        [Fact]
        public void GetAddressbyUserId_returns_the_users_address()
        {
            var vera = TestData.User(TestData.Traveller, "Vera");
            var vic = TestData.User(TestData.Traveller, "Vic");
            using (var db = new SelriRixEntities())
            {
                // Each Address row uses its user's id as its Id, which is how GetAddressbyUserId
                // finds it.
                db.Addresses.Add(new Buisness.Core.DbContext.Address { Id = vera.Id, ResidentialAddress = "Main St 1", PermentAddress = "Farm 2" });
                db.Addresses.Add(new Buisness.Core.DbContext.Address { Id = vic.Id, ResidentialAddress = "Quay 3", PermentAddress = "Hill 4" });
                db.SaveChanges();
            }
            var service = new AddressService();
            var address = service.GetAddressbyUserId(vic.Id);
            // ResidentialAddress comes back as StreetAddress, and PermentAddress is returned as
            // stored.
            Assert.Equal((vic.Id, "Quay 3", "Hill 4"), ((long)address.Id, address.StreetAddress, address.PermentAddress));
            Assert.Equal("Main St 1", service.GetAddressbyUserId(vera.Id).StreetAddress);
            // An unknown user id gives an address object with a null StreetAddress, not a null
            // result.
            Assert.Null(service.GetAddressbyUserId(999).StreetAddress);
        }
    }
}
