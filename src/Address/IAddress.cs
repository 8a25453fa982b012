/*
 * Contract for managing addresses at three levels: country, province and city. It lists each
 * level, lists cities by province id and provinces by country id, and adds, updates or deletes at
 * each level, returning untyped result objects.
 */
using DataEntites.Model.Address;
using System.Collections.Generic;

namespace Buisness.Core.Address
{
    interface IAddress
    {
        List<CityDataModel> GetCity();
        List<CityDataModel> GetCityByProvinceId(int id);
        List<ProvinceDataModel> GetProvinces();
        List<ProvinceDataModel> GetProvincesbyCountryId(int id);
        List<CountryDataModel> GetCountries();
        object AddUpdateCountry(CountryDataModel req);
        object DeleteCountry(int id);
        object AddUpdateProvince(ProvinceDataModel req);
        object DeleteProvince(int id);
        object AddUpdateCity(CityDataModel req);
        object DeleteCity(int id);
    }
}
