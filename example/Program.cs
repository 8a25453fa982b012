/*
 * Sets up an empty working folder as the DataDirectory, starts an outside-services server, then
 * calls the user, address, utilities, trip and booking services in the order their data depends
 * on: users and places first, then a trip that refers to them, then a search and a booking of that
 * trip. The services return object, so Show prints a result whole as JSON and Member picks one
 * property out by name. The mail files and push records left by those calls are printed last,
 * while the server is still open.
 */
using Buisness.Core.Address;
using Buisness.Core.Trip;
using Buisness.Core.TripBooking;
using Buisness.Core.User;
using Buisness.Core.UtitliesSection;
using DataEntites.Model.Address;
using DataEntites.Model.Trip;
using DataEntites.Model.User;
using DataEntites.Model.Utilities;
using OutsideServicesStandIn;
using Resolver;
using System;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;

/// <summary>
/// Does the callers' part on a fresh database: registers an operator and a traveller, posts a trip
/// through the ITrip that Resolver composes, searches it, books it, and prints what each job
/// returns and the e-mails and pushes it produced.
/// </summary>
public static class Program
{
    /// <summary>
    /// Wiped and recreated on every run. Setting DataDirectory to it lets a |DataDirectory|
    /// placeholder in a connection string resolve here.
    /// </summary>
    private const string Folder = "/tmp/buisness-core-example";

    public static void Main()
    {
        // Removing the last run's data matters: the Single() calls below throw
        // InvalidOperationException as soon as a second Norway or Vestland exists.
        if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        // Directory.GetFiles at the end throws DirectoryNotFoundException if this folder is
        // missing, even when no mail was written.
        Directory.CreateDirectory(Path.Combine(Folder, "mail"));
        AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
        // The push list is read inside this block, before Dispose shuts the server down.
        using (var outside = new OutsideServicesServer("http://127.0.0.1:5598/"))
        {
            var users = new UserSerivce();
            // RoleId 3 registers the operator, who also gets a business name, package and licence.
            // RoleId 4 below registers the traveller without them.
            Show("Register operator", users.UserRegistraion(new UserModel
            {
                Name = "Nora Fjord", Email = "nora@fjordtours.example", Password = "fjord-2026", RoleId = 3, ContactNumber = "+47 5555 0101",
                FirebaseToken = "device-nora", BuisnessName = "Fjord Tours", PackageId = 1,
                Licence = new LicenceNo { LicenceNumber = "NO-TR-4411" }
            }));
            Show("Register traveller", users.UserRegistraion(new UserModel
            {
                Name = "Tom Walker", Email = "tom@walker.example", Password = "walk-2026", RoleId = 4, ContactNumber = "+44 7700 900123",
                PhoneNumber = "+44 7700 900123"
            }));
            // As in the web API, each request gets new services (and so a new context).
            long operatorId = new UserSerivce().GetUserByEmail("nora@fjordtours.example").Id;
            // Both ids are looked up by e-mail because Show only prints the registration results.
            // They feed Addtrip, SearchTrip and BookTrip below.
            long travellerId = new UserSerivce().GetUserByEmail("tom@walker.example").Id;

            var address = new AddressService();
            address.AddUpdateCountry(new CountryDataModel { Name = "Norway", CountryCode = "NO" });
            // Single() expects exactly the one country just added.
            int norway = address.GetCountries().Single().Id;
            address.AddUpdateProvince(new ProvinceDataModel { Name = "Vestland", CountryId = norway });
            int vestland = address.GetProvincesbyCountryId(norway).Single().Id;
            address.AddUpdateCity(new CityDataModel { Name = "Bergen", ProvinceId = vestland });
            address.AddUpdateCity(new CityDataModel { Name = "Flam", ProvinceId = vestland });
            var utilities = new UtilitiesService();
            // Adds one visit place per city, named after the city plus " harbour".
            foreach (var city in address.GetCityByProvinceId(vestland))
            {
                utilities.AddNewVisitPlace(new VisitplaceModal { VisitPlace = city.Name + " harbour", CityId = city.Id });
            }
            // Re-reads the city ids. places[0] becomes the trip's start and places[1] its end, in
            // whatever order GetCityByProvinceId returns them.
            var places = address.GetCityByProvinceId(vestland).Select(c => c.Id).ToList();

            // ITrip is the only service taken from ServiceResolver; the others are constructed
            // directly.
            ITrip trips = ServiceResolver.Resolve<ITrip>();
            var trip = new TripModel
            {
                TripBasicInfo = new TripBasicInfo
                {
                    Title = "Fjord Cruise and Glacier Hike", Details = "Three days on the Naeroyfjord.", FromVistId = places[0], ToVistId = places[1],
                    FromCountry = norway, ToCountry = norway, CategoriesId = 1, Duration = "3",
                    StartDateTime = DateTime.Today.AddDays(20).AddHours(8), EndDateTime = DateTime.Today.AddDays(23).AddHours(18)
                }
            };
            // Only ActualAmount is set. This relies on TripModel already holding a tripPrices
            // object, because the initializer above does not create one.
            trip.tripPrices.ActualAmount = 850;
            var posted = trips.Addtrip(trip, operatorId);
            Show("Post trip", posted);
            var found = trips.SearchTrip("glacier", travellerId);
            // Member reads Message and Data by name, so a renamed property fails here with
            // NullReferenceException.
            Console.WriteLine("Search \"glacier\": " + Member(found, "Message"));
            // Each element is cast to TripModel, and anything else throws InvalidCastException.
            foreach (TripModel model in (System.Collections.IEnumerable)Member(found, "Data"))
            {
                var info = model.TripBasicInfo;
                // CurrentAmount, the place names, the business name and the status are whatever
                // the search returned, not values set above.
                Console.WriteLine($"  #{info.Id} {info.Title}: {info.FromPlaceName} to {info.ToPlaceName}, {info.StartDateTime:d}, {model.tripPrices.CurrentAmount} per person, by {info.TripBuisnessName} ({info.TripStatus})");
            }

            // The unboxing cast requires Id to be a boxed long; a boxed int would throw
            // InvalidCastException.
            long tripId = (long)Member(posted, "Id");
            Show("Book trip", new TripBookingService().BookTrip(new DataEntites.Model.TripBooking.TripBooking
            {
                TId = tripId, UId = travellerId, NoPersons = 2, Name = "Tom Walker", Email = "tom@walker.example", PhoneNumber = "+44 7700 900123", IsBookForMySelf = true
            }, null));

            // Sorted by last write time so the mails print in the order they were written.
            foreach (var mail in Directory.GetFiles(Path.Combine(Folder, "mail")).OrderBy(File.GetLastWriteTimeUtc))
            {
                var lines = File.ReadAllLines(mail);
                // Drops the header lines up to the first empty line, then joins the rest with no
                // separator so that a base64 body wrapped over several lines decodes as one
                // string. For example, the lines "To: a", "", "ab", "cd" give the body "abcd".
                string body = string.Join("", lines.SkipWhile(l => l.Length > 0));
                // Contains on the array matches a whole line exactly, so the header line must read
                // just this text.
                if (lines.Contains("Content-Transfer-Encoding: base64")) body = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(body));
                // First throws InvalidOperationException if a file has no To: or Subject: line.
                Console.WriteLine("E-mail " + lines.First(l => l.StartsWith("To:")) + " | " + lines.First(l => l.StartsWith("Subject:")));
                Console.WriteLine("  " + body.Trim());
            }
            foreach (var push in outside.Pushes)
            {
                Console.WriteLine("Push to " + push.To + ": " + push.Title + " | " + push.Body);
            }
        }
    }

    private static object Member(object result, string name)
    {
        // Throws NullReferenceException when the object has no public instance property of that
        // name.
        return result.GetType().GetProperty(name).GetValue(result);
    }

    private static void Show(string job, object result)
    {
        // MaxJsonLength is raised to int.MaxValue so that a large result does not exceed the
        // serializer's length limit and throw.
        Console.WriteLine(job + ": " + new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(result));
    }
}
