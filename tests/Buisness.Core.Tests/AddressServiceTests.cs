using Buisness.Core.Address;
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
            int norway = service.GetCountries().Single(x => x.Name == "Norway").Id;
            AssertResult(service.AddUpdateProvince(new ProvinceDataModel { Name = "Vestland", CountryId = norway }), true, "Province added successfully");
            int vestland = service.GetProvincesbyCountryId(norway).Single().Id;
            AssertResult(service.AddUpdateCity(new CityDataModel { Name = "Bergen", ProvinceId = vestland }), true, "City added successfully");
            AssertResult(service.AddUpdateCity(new CityDataModel { Name = "Voss", ProvinceId = vestland }), true, "City added successfully");

            Assert.Equal(new[] { "Chile", "Norway" }, service.GetCountries().Select(x => x.Name).OrderBy(x => x));
            Assert.Equal("NO", service.GetCountries().Single(x => x.Name == "Norway").CountryCode);
            Assert.Equal(new[] { "Bergen", "Voss" }, service.GetCityByProvinceId(vestland).Select(x => x.Name).OrderBy(x => x));
            AssertResult(service.AddUpdateCountry(new CountryDataModel { Name = "norway" }), false, "Country with this name already exists");
        }
    }
}
