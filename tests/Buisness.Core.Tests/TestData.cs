/*
 * Inserts the rows tests need before they call a service, each in its own short-lived context, and
 * returns the saved entity with its generated id. Users, places, trips and promos get fixed filler
 * values so that only the arguments vary. Trip also writes the status row that the services read
 * as the trip's status.
 */
using Buisness.Core.DbContext;
using System;

namespace BuisnessCore.Tests
{
    /// <summary>Rows that tests need before they call a service, written through the context.</summary>
    public static class TestData
    {
        /// <summary>
        /// Role ids written to RoleId by User.
        /// </summary>
        public const int Operator = 3;
        public const int Traveller = 4;

        public static User User(int roleId, string name, string firebaseToken = null)
        {
            using (var db = new SelriRixEntities())
            {
                // The email gets a random eight-character suffix so repeated names stay distinct;
                // for example, "Olga Operator" becomes olga.operator. followed by the suffix and
                // @mail.example.
                var user = db.Users.Add(new User
                {
                    FullName = name,
                    Email = name.Replace(" ", ".").ToLower() + "." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example",
                    Password = "secret-1",
                    Gender = "F",
                    RoleId = roleId,
                    IsActive = true,
                    CreatedDate = DateTime.Now,
                    ModifyDate = DateTime.Now,
                    FirebaseToken = firebaseToken
                });
                db.SaveChanges();
                // The entity is returned after SaveChanges, so its Id already holds the generated
                // key.
                return user;
            }
        }

        /// <summary>A visit place in a new country, province and city of the same name.</summary>
        public static VisitPlace Place(string name)
        {
            using (var db = new SelriRixEntities())
            {
                var country = db.Countries.Add(new Country { Name = name + " Land", IsActive = true });
                // The rows are linked through navigation properties, so one SaveChanges inserts
                // all four and fills their foreign keys.
                var province = db.Provinces.Add(new Province { Name = name + " Province", Country = country });
                var city = db.Cities.Add(new City { Name = name, Province = province });
                var place = db.VisitPlaces.Add(new VisitPlace { Place = name + " Lake", City = city });
                db.SaveChanges();
                return place;
            }
        }
    

        /// <summary>
        /// An active trip of the operator, starting in the given number of days and lasting four,
        /// whose current status is statusId (3 Schedule, 2 In Progress, 1 Complete, 4 Hold, 5 Cancel).
        /// </summary>
        public static Trip Trip(long operatorId, VisitPlace from, VisitPlace to, string title, double amount,
            int startInDays = 10, int statusId = 3, Action<Trip> setup = null)
        {
            using (var db = new SelriRixEntities())
            {
                // FromCountry and ToCountry read place.City.Province, so each place passed in must
                // carry its city and province objects, as the places returned by Place do.
                var trip = new Trip
                {
                    Title = title,
                    Details = title + " details",
                    FromVistId = from.Id,
                    ToVistId = to.Id,
                    FromCountry = from.City.Province.CountryId,
                    ToCountry = to.City.Province.CountryId,
                    StartDateTime = DateTime.Today.AddDays(startInDays).AddHours(9),
                    EndDateTime = DateTime.Today.AddDays(startInDays + 4).AddHours(18),
                    Duration = "4",
                    Amount = amount,
                    UId = operatorId,
                    CreatedDate = DateTime.Now,
                    ModifyDate = DateTime.Now,
                    ModifyById = operatorId,
                    IsActive = true,
                    Is_Boost = false,
                    CategoriesId = 1,
                    FeaturesImage = "/Trip/TripImage/" + title.Replace(" ", "") + ".jpg"
                };
                // setup runs before the insert, so a test can override any field, such as
                // IsActive, IsDelete or the promo fields.
                setup?.Invoke(trip);
                db.Trips.Add(trip);
                // The status row is linked through Trip, so both inserts share one SaveChanges and
                // the row gets the new trip's id.
                db.TripCurrentStatus.Add(new TripCurrentStatu { Trip = trip, TripStatusId = statusId, IsAcive = true, CreatedDate = DateTime.Now, ModifyDate = DateTime.Now });
                db.SaveChanges();
                return trip;
            }
        }

        /// <summary>A promo of the user with the key code + "K", starting and ending the given number of days from today.</summary>
        public static PromoTbl Promo(long userId, string code, double percent, int start = -1, int end = 30, bool active = true)
        {
            using (var db = new SelriRixEntities())
            {
                // Promo_Key is set directly to the code plus K. The defaults of -1 and 30 days
                // give a promo that is already running, while negative start and end values give
                // one that has expired.
                var promo = db.PromoTbls.Add(new PromoTbl { UId = userId, PromoCode = code, Promo_Key = code + "K", DiscountPercentage = percent, StartDate = DateTime.Today.AddDays(start), EndDate = DateTime.Today.AddDays(end), IsActive = active });
                db.SaveChanges();
                return promo;
            }
        }
    }
}
