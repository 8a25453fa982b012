/*
 * Reads and maintains a three-level location hierarchy of countries, provinces and cities, and
 * looks up stored address text, all through one Entity Framework context held by each service
 * instance. The list readers skip soft-deleted rows, copy entity fields into data models, and
 * always return a new list, possibly empty. Writers validate input and reject case-insensitive
 * name clashes among live siblings. They then update a tracked entity or add a new one before
 * calling SaveChanges. Deletes are soft and refuse while live children remain, and every write
 * reports its outcome through ObjectSerilization, catching exceptions instead of throwing.
 */
using Buisness.Core;
using Buisness.Core.DbContext;
using DataEntites.Model.Address;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Web;
using Utilties.Genral;

namespace Buisness.Core.Address
{
    /// <summary>
    /// Implements IAddress; the only state an instance holds is its context, so every method on the
    /// same instance shares the entities that context has already loaded.
    /// </summary>
    public class AddressService : IAddress
    {  

        /// <summary>
        /// Shared by all methods of this instance; each read, Find and SaveChanges below goes
        /// through this one context.
        /// </summary>
        SelriRixEntities db = new SelriRixEntities();

        public List<CityDataModel> GetCity()
        {
            List<CityDataModel> cities = new List<CityDataModel>();
            // Only rows whose IsDeleted is false are loaded, and ToList runs the query at once so
            // the loop maps materialized entities.
            List<Buisness.Core.DbContext.City> city = (db.Cities.Where(x=>x.IsDeleted==false)).ToList();

            if (city != null)
            {
                foreach (var item in city)
                {
                    // Each entity becomes a fresh model, with the entity's ProvincesId carried
                    // over as ProvinceId.
                    CityDataModel temp = new CityDataModel();
                    temp.Id = item.Id;
                    temp.Name = item.Name;
                    temp.ProvinceId = item.ProvincesId;
                    cities.Add(temp);
                }
            }

            return cities;
        }

        public List<CityDataModel> GetCityByProvinceId(int id)
        {
            List<CityDataModel> cities = new List<CityDataModel>();
            // Both conditions are applied in the database; an unknown province id gives an empty
            // list rather than an error.
            List<Buisness.Core.DbContext.City> city = (db.Cities.Where(x=>x.ProvincesId==id && x.IsDeleted==false)).ToList();

            if (city != null)
            {
                foreach (var item in city)
                {
                    CityDataModel temp = new CityDataModel();
                    temp.Id = item.Id;
                    temp.Name = item.Name;
                    temp.ProvinceId = item.ProvincesId;
                    cities.Add(temp);
                }
            }

            return cities;
        }

        public List<CountryDataModel> GetCountries()
        {
            List<CountryDataModel> countries = new List<CountryDataModel>();

            // Only countries not soft-deleted are returned, so IsDeleted copied below is always
            // false in the result.
            var dbCountries = db.Countries
                                .Where(x => !x.IsDeleted)
                                .ToList();

            if (dbCountries != null)
            {
                foreach (var item in dbCountries)
                {
                    CountryDataModel temp = new CountryDataModel();
                    temp.Id = item.Id;
                    temp.Name = item.Name;
                    // Null Flag and CountryCode become empty strings and a null DailingCode
                    // becomes 0, so callers never see nulls in these three fields.
                    temp.Flag = item.Flag ?? "";
                    temp.CountryCode = item.CountryCode ?? "";
                    temp.DailingCode = item.DailingCode ?? 0;
                    temp.IsActive = item.IsActive;
                    temp.IsDeleted = item.IsDeleted;

                    countries.Add(temp);
                }
            }

            return countries;
        }

        public List<ProvinceDataModel> GetProvinces()
        {
            List<ProvinceDataModel> provinces = new List<ProvinceDataModel>();
            // Same soft-delete filter as the city readers; the parent country's state is not
            // checked.
            List<Buisness.Core.DbContext.Province> province = (db.Provinces.Where(x=>x.IsDeleted==false)).ToList();
            foreach (var item in province)
            {
                ProvinceDataModel temp = new ProvinceDataModel();
                temp.Id = item.Id;
                temp.Name = item.Name;
                temp.CountryId = item.CountryId;
                provinces.Add(temp);
            }
            return provinces;
        }
        public List<ProvinceDataModel> GetProvincesbyCountryId(int id)
        {
            List<ProvinceDataModel> provinces = new List<ProvinceDataModel>();
            // Narrows to one country's live provinces; an unknown country id gives an empty list.
            List<Buisness.Core.DbContext.Province> province = (db.Provinces.Where(x=>x.CountryId == id && x.IsDeleted==false)).ToList();
            foreach (var item in province)
            {
                ProvinceDataModel temp = new ProvinceDataModel();
                temp.Id = item.Id;
                temp.Name = item.Name;
                temp.CountryId = item.CountryId;
                provinces.Add(temp);
            }
            return provinces;
        }


        /// <summary>
        /// Uses Find with the argument as the primary key, which returns an already tracked entity
        /// before querying; when nothing matches, an empty Address is returned instead of null, so
        /// callers must inspect its fields to detect a miss.
        /// </summary>
        public DataEntites.Model.Address.Address GetAddressbyUserId(double id)
        {
            DataEntites.Model.Address.Address Address = new DataEntites.Model.Address.Address();
            var addy = db.Addresses.Find(id);
            if (addy != null)
            {
                // The argument is used as Id, which equals the row key because Find matched on it.
                Address.Id = id;
                Address.PermentAddress = addy.PermentAddress;
                // The stored ResidentialAddress is exposed as StreetAddress; other model fields
                // keep their defaults.
                Address.StreetAddress = addy.ResidentialAddress;
            }
            return Address;
        }

        /// <summary>
        /// Id 0 adds a country and a positive Id updates one; the result is always a serialized
        /// message object, never an exception. Example: adding "Spain" fails if a live country
        /// named "SPAIN" exists, because both sides are lowered before comparing.
        /// </summary>
        public Object AddUpdateCountry(CountryDataModel req)
        {
            try
            {
                if (req == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Country data cannot be null", false);
                }
                
                if (string.IsNullOrEmpty(req.Name))
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Country name is required", false);
                }

                // Check if country with same name already exists (for new countries)
                if (req.Id == 0)
                {
                    // Compares lowered names among live countries only, so a soft-deleted
                    // country's name can be reused.
                    var existingCountry = db.Countries.Where(x => x.Name.ToLower() == req.Name.ToLower() && !x.IsDeleted).FirstOrDefault();
                    if (existingCountry != null)
                    {
                        return ObjectSerilization.GetSerilizedWithoutObject("Country with this name already exists", false);
                    }
                }

                if (req.Id > 0)
                {
                    // Update existing country
                    var country = db.Countries.Find(req.Id);
                    if (country == null)
                    {
                        return ObjectSerilization.GetSerilizedWithoutObject("Country not found", false);
                    }

                    // Check if another country with same name exists (excluding current)
                    if (country.Name.ToLower() != req.Name.ToLower())
                    {
                        // Runs only when the name changes beyond letter case; renaming "spain" to
                        // "Spain" skips this query and excludes the row itself otherwise.
                        var existingCountry = db.Countries.Where(x => x.Name.ToLower() == req.Name.ToLower() && x.Id != req.Id && !x.IsDeleted).FirstOrDefault();
                        if (existingCountry != null)
                        {
                            return ObjectSerilization.GetSerilizedWithoutObject("Country with this name already exists", false);
                        }
                    }

                    // Name is always overwritten, while each null field in the request keeps the
                    // stored value, so a caller can send just a new name and leave the rest
                    // unchanged.
                    country.Name = req.Name;
                    country.Flag = req.Flag ?? country.Flag;
                    country.CountryCode = req.CountryCode ?? country.CountryCode;
                    country.DailingCode = req.DailingCode ?? country.DailingCode;
                    country.IsActive = req.IsActive ?? country.IsActive;
                    country.IsDeleted = req.IsDeleted ?? country.IsDeleted;
                    
                    db.SaveChanges();

                    // The request is echoed back, not the entity, so fields sent as null stay null
                    // in the reply even though stored values were kept.
                    return ObjectSerilization.GetSerilizedObject("Country updated successfully", true, req);
                }
                else
                {
                    // Add new country
                    var country = new Buisness.Core.DbContext.Country()
                    {
                        Name = req.Name,
                        Flag = req.Flag ?? "",
                        CountryCode = req.CountryCode ?? "",
                        DailingCode = req.DailingCode ?? 0,
                        IsActive = req.IsActive ?? true,
                        IsDeleted = req.IsDeleted ?? false
                    };

                    db.Countries.Add(country);
                    // SaveChanges must run before reading country.Id so a key generated on insert
                    // is available to copy into req.Id.
                    db.SaveChanges();

                    req.Id = country.Id;
                    return ObjectSerilization.GetSerilizedObject("Country added successfully", true, req);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including database errors, becomes a failure result with the
                // exception message appended; nothing is rethrown.
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while saving country: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Soft-deletes a live country only when it has no live province and no live city under any
        /// of its provinces; checks run in order and the first failing one decides the message.
        /// </summary>
        public Object DeleteCountry(int id)
        {
            try
            {
                if (id <= 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Invalid country ID", false);
                }

                var country = db.Countries.Find(id);
                if (country == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Country not found", false);
                }

                if (country.IsDeleted)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Country is already deleted", false);
                }

                // Check if country has provinces
                var hasProvinces = db.Provinces.Any(x => x.CountryId == id && !x.IsDeleted);
                if (hasProvinces)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Cannot delete country. It has associated provinces. Please delete provinces first.", false);
                }

                // Check for cities through provinces
                var hasCities = db.Provinces
                    .Where(x => x.CountryId == id)
                    .Any(province => db.Cities.Any(city => city.ProvincesId == province.Id && !city.IsDeleted));
                
                if (hasCities)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Cannot delete country. It has associated cities. Please delete cities first.", false);
                }

                // Both flags are changed together, so a deleted country also reads as inactive.
                country.IsDeleted = true;
                country.IsActive = false;
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("Country deleted successfully", true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while deleting country: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Same add/update split as AddUpdateCountry, but names are unique per country, and the
        /// parent country must exist and be live before the province itself is checked.
        /// </summary>
        public Object AddUpdateProvince(ProvinceDataModel req)
        {
            try
            {
                if (req == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Province data cannot be null", false);
                }
                
                if (string.IsNullOrEmpty(req.Name))
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Province name is required", false);
                }

                if (req.CountryId <= 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Valid country ID is required", false);
                }

                // Check if country exists
                var country = db.Countries.Find(req.CountryId);
                if (country == null || country.IsDeleted)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Country not found or is deleted", false);
                }

                if (req.Id > 0)
                {
                    // Update existing province
                    var province = db.Provinces.Find(req.Id);
                    if (province == null)
                    {
                        return ObjectSerilization.GetSerilizedWithoutObject("Province not found", false);
                    }

                    // Check if another province with same name exists in same country
                    if (province.Name.ToLower() != req.Name.ToLower() || province.CountryId != req.CountryId)
                    {
                        // Runs only when the lowered name or the country changes, and excludes the
                        // province being updated so it cannot clash with itself.
                        var existingProvince = db.Provinces.Where(x => x.Name.ToLower() == req.Name.ToLower() && x.CountryId == req.CountryId && x.Id != req.Id && !x.IsDeleted).FirstOrDefault();
                        if (existingProvince != null)
                        {
                            return ObjectSerilization.GetSerilizedWithoutObject("Province with this name already exists in this country", false);
                        }
                    }

                    province.Name = req.Name;
                    province.CountryId = req.CountryId;
                    // Saving an update always sets IsDeleted to false, so updating a deleted
                    // province restores it without a duplicate check against live rows when the
                    // name and country are unchanged.
                    province.IsDeleted = false;
                    db.SaveChanges();

                    return ObjectSerilization.GetSerilizedObject("Province updated successfully", true, req);
                }
                else
                {
                    // Check if province with same name already exists in same country
                    if (req.Id == 0)
                    {
                        // A clash is judged within req.CountryId only, so two countries may each
                        // have a province with the same name.
                        var existingProvince = db.Provinces.Where(x => x.Name.ToLower() == req.Name.ToLower() && x.CountryId == req.CountryId && !x.IsDeleted).FirstOrDefault();
                        if (existingProvince != null)
                        {
                            return ObjectSerilization.GetSerilizedWithoutObject("Province with this name already exists in this country", false);
                        }
                    }

                    // Add new province
                    var province = new Buisness.Core.DbContext.Province()
                    {
                        Name = req.Name,
                        CountryId = req.CountryId,
                        IsDeleted = false
                    };

                    db.Provinces.Add(province);
                    db.SaveChanges();

                    // The key is read after SaveChanges so the caller receives the stored Id.
                    req.Id = province.Id;
                    return ObjectSerilization.GetSerilizedObject("Province added successfully", true, req);
                }
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while saving province: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Soft-deletes a live province when it has no live cities; only IsDeleted is changed.
        /// </summary>
        public Object DeleteProvince(int id)
        {
            try
            {
                if (id <= 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Invalid province ID", false);
                }

                var province = db.Provinces.Find(id);
                if (province == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Province not found", false);
                }

                if (province.IsDeleted)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Province is already deleted", false);
                }

                // Check if province has cities
                var hasCities = db.Cities.Any(x => x.ProvincesId == id && !x.IsDeleted);
                if (hasCities)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Cannot delete province. It has associated cities. Please delete cities first.", false);
                }

                province.IsDeleted = true;
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("Province deleted successfully", true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while deleting province: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Mirrors AddUpdateProvince one level down, with city names unique per province.
        /// </summary>
        public Object AddUpdateCity(CityDataModel req)
        {
            try
            {
                if (req == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("City data cannot be null", false);
                }
                
                if (string.IsNullOrEmpty(req.Name))
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("City name is required", false);
                }

                if (req.ProvinceId <= 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Valid province ID is required", false);
                }

                // Check if province exists
                var province = db.Provinces.Find(req.ProvinceId);
                // Only existence is tested, so a soft-deleted province is accepted as parent,
                // unlike the country check in AddUpdateProvince.
                if (province == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Province not found", false);
                }

                if (req.Id > 0)
                {
                    // Update existing city
                    var city = db.Cities.Find(req.Id);
                    if (city == null)
                    {
                        return ObjectSerilization.GetSerilizedWithoutObject("City not found", false);
                    }

                    // Check if another city with same name exists in same province
                    if (city.Name.ToLower() != req.Name.ToLower() || city.ProvincesId != req.ProvinceId)
                    {
                        // Runs only when the lowered name or the province changes; moving a city
                        // to another province triggers the check against that province's live
                        // cities.
                        var existingCity = db.Cities.Where(x => x.Name.ToLower() == req.Name.ToLower() && x.ProvincesId == req.ProvinceId && x.Id != req.Id && !x.IsDeleted).FirstOrDefault();
                        if (existingCity != null)
                        {
                            return ObjectSerilization.GetSerilizedWithoutObject("City with this name already exists in this province", false);
                        }
                    }

                    city.Name = req.Name;
                    city.ProvincesId = req.ProvinceId;
                    // Saving an update clears IsDeleted, so updating a deleted city restores it.
                    city.IsDeleted = false;
                    db.SaveChanges();

                    return ObjectSerilization.GetSerilizedObject("City updated successfully", true, req);
                }
                else
                {
                    // Check if city with same name already exists in same province
                    if (req.Id == 0)
                    {
                        // Names are compared lowered and only against live cities of
                        // req.ProvinceId.
                        var existingCity = db.Cities.Where(x => x.Name.ToLower() == req.Name.ToLower() && x.ProvincesId == req.ProvinceId && !x.IsDeleted).FirstOrDefault();
                        if (existingCity != null)
                        {
                            return ObjectSerilization.GetSerilizedWithoutObject("City with this name already exists in this province", false);
                        }
                    }

                    // Add new city
                    var city = new Buisness.Core.DbContext.City()
                    {
                        Name = req.Name,
                        ProvincesId = req.ProvinceId,
                        IsDeleted = false
                    };

                    db.Cities.Add(city);
                    db.SaveChanges();

                    // Read after SaveChanges so the stored key is returned in req.Id.
                    req.Id = city.Id;
                    return ObjectSerilization.GetSerilizedObject("City added successfully", true, req);
                }
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while saving city: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Soft-deletes a live city when no address and no live visit place refers to it.
        /// </summary>
        public Object DeleteCity(int id)
        {
            try
            {
                if (id <= 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Invalid city ID", false);
                }

                var city = db.Cities.Find(id);
                if (city == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("City not found", false);
                }

                if (city.IsDeleted)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("City is already deleted", false);
                }

                // Check if city has addresses
                var hasAddresses = db.Addresses.Any(x => x.CityId == id);
                if (hasAddresses)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Cannot delete city. It has associated addresses. Please delete addresses first.", false);
                }

                // Check if city has visit places
                var hasVisitPlaces = db.VisitPlaces.Any(x => x.CityId == id && !x.IsDeleted);
                if (hasVisitPlaces)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Cannot delete city. It has associated visit places. Please delete visit places first.", false);
                }

                // Only the flag is set; the row stays so existing references keep resolving.
                city.IsDeleted = true;
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("City deleted successfully", true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while deleting city: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Returns live cities of one country by following each city's Province navigation to its
        /// CountryId, which the query turns into a join.
        /// </summary>
        public List<CityDataModel> GetCitiesCountryId(int id)
        {
            List<CityDataModel> cities = new List<CityDataModel>();
            // The province's own IsDeleted is not tested, so live cities under a soft-deleted
            // province of this country are included.
            List<Buisness.Core.DbContext.City> city = (db.Cities.Where(x=>x.IsDeleted==false && x.Province.CountryId == id)).ToList();

            if (city != null)
            {
                foreach (var item in city)
                {
                    CityDataModel temp = new CityDataModel();
                    temp.Id = item.Id;
                    temp.Name = item.Name;
                    temp.ProvinceId = item.ProvincesId;
                    cities.Add(temp);
                }
            }

            return cities;
        }
    }
}
