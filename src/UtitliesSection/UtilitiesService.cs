/*
 * Serves the lookup, catalogue and admin operations behind trip planning: trip statuses and
 * categories, visit places, cities, notification history and push sends, an image library,
 * traveller counters, currency rates and cancellation options. Every method reads or writes
 * through the single context held in the db field, so all calls on one service instance share its
 * change tracking. Each method wraps its outcome in a response object from ObjectSerilization,
 * with a message, a success flag and, where there is one, a payload and paging values.
 * Soft-deleted rows are filtered with `!= true` checks, so a null flag counts as not deleted.
 * Paged notification data comes from stored procedures run through SpRepository.
 */
using Buisness.Core.DbContext;
using DataEntites.GeneraicRepositroy;
using DataEntites.Model.Utilities;
using DataEntites.Model.VistPlace;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using SelriRix.Notification.Services;
using Utilties.Genral;

namespace Buisness.Core.UtitliesSection
{
    /// <summary>
    /// Implements IUtilities by returning response objects rather than throwing. Some methods catch
    /// exceptions and put the message in the response, while others let database or null errors
    /// escape to the caller.
    /// </summary>
    public class UtilitiesService : IUtilities
    {
        /// <summary>
        /// One context is created per service instance and is never disposed here. Entities loaded
        /// by one method stay tracked for later calls on the same instance.
        /// </summary>
        private SelriRixEntities db = new SelriRixEntities();
        /// <summary>
        /// Lists every trip status, with no deleted filter, as Id/StatusName pairs. An empty table
        /// still returns success true with an empty list.
        /// </summary>
        public object GetTripStatus()
        {
            List<TripStatu> statuses = db.TripStatus.ToList();
            var model = new List<TripStatusDropDown>();
            foreach (var item in statuses)
            {
                var statusModel = new TripStatusDropDown();
                statusModel.Id = item.Id;
                statusModel.StatusName = item.Name;
                model.Add(statusModel);
            }
            return ObjectSerilization.GetSerilizedObject("Trip Status Found", true, model);
        }
        /// <summary>
        /// Builds display rows for all visit places not soft-deleted and orders them by how many
        /// trips target each place, busiest first. If there are no places, it returns the failure
        /// response with no payload.
        /// </summary>
        public object GetVisitPlaces()
        {
            List<VistPlaces> vistPlaces = new List<VistPlaces>();
            // `IsDeleted != true` keeps rows whose flag is false or null, so only rows explicitly
            // marked true are hidden.
            var visitPlaces = db.VisitPlaces.Where(x => x.IsDeleted != true).ToList();
            if(visitPlaces.Count > 0)
            {
                foreach(var item in visitPlaces)
                {
                    VistPlaces model = new VistPlaces();
                    model.Id = item.Id;
                    // Runs one count query per place against Trips.ToVistId. For N places that
                    // means N extra round trips after the initial load.
                    model.trips = db.Trips.Where(x => x.ToVistId == item.Id).Count();
                    // The label joins place, city and country with ", " and then " , ", spacing
                    // kept exactly. It navigates City, Province and Country lazily, so each
                    // relation must be present for every non-deleted place.
                    model.VistPlace = item.Place + ", " + item.City.Name + " , " + item.City.Province.Country.Name;
                    model.CityId = item.CityId;
                    model.CountryId = item.City.Province.Country.Id;
                    model.CountryName = item.City.Province.Country.Name;
                    model.ProviceId = item.City.ProvincesId;
                    model.PartialVisitPlace = item.Place;
                    model.ImgPath = item.img_path;
                    vistPlaces.Add(model);
                }

                // Sorting happens in memory after all counts are known. Places with equal trip
                // counts keep no guaranteed relative order beyond what OrderByDescending's stable
                // sort preserves from load order.
                return ObjectSerilization.GetSerilizedObject("Vist Placess found", true, vistPlaces.OrderByDescending(o => o.trips).ToList());
            }
            else
            return ObjectSerilization.GetSerilizedWithoutObject("No Vist Place Found", false);
            
        }
        /// <summary>
        /// Produces the same rows as GetVisitPlaces, trip counts included, but returns them in load
        /// order without sorting by trip count.
        /// </summary>
        public object GetVistPlacesWithCount()
        {
           
            List<VistPlaces> vistPlaces = new List<VistPlaces>();
            var visitPlaces = db.VisitPlaces.Where(x=>x.IsDeleted != true).ToList();
            if(visitPlaces.Count > 0)
            {

                foreach (var item in visitPlaces)
                {
                    VistPlaces model = new VistPlaces();
                    model.Id = item.Id;
                    model.trips = db.Trips.Where(x => x.ToVistId == item.Id).Count();
                    model.VistPlace = item.Place + ", " + item.City.Name + " , " + item.City.Province.Country.Name;
                    model.CityId = item.CityId;
                    model.CountryId = item.City.Province.Country.Id;
                    model.CountryName = item.City.Province.Country.Name;
                    model.ProviceId = item.City.ProvincesId;
                    model.PartialVisitPlace = item.Place;
                    model.ImgPath = item.img_path;
                    vistPlaces.Add(model);
                }
                // Return the Places
                return ObjectSerilization.GetSerilizedObject("Vist Placess found", true, vistPlaces);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("No Vist Place Found", false);
        }
        /// <summary>
        /// Same mapping as GetVisitPlaces, limited to one city. An unknown or place-less cityId
        /// gives the failure response rather than an empty success.
        /// </summary>
        public object GetVisitPlacesByCity(int cityId)
        {


            List<VistPlaces> vistPlaces = new List<VistPlaces>();
            // The city filter and the soft-delete filter both run in the database query before
            // anything is loaded.
            var visitPlaces = db.VisitPlaces.Where(x => x.CityId == cityId && x.IsDeleted != true).ToList();

            if (visitPlaces.Count > 0)
            {

                foreach (var item in visitPlaces)
                {
                    VistPlaces model = new VistPlaces();
                    model.Id = item.Id;
                    model.trips = db.Trips.Where(x => x.ToVistId == item.Id).Count();
                    model.VistPlace = item.Place + ", " + item.City.Name + " , " + item.City.Province.Country.Name;
                    model.CityId = item.CityId;
                    model.CountryId = item.City.Province.Country.Id;
                    model.CountryName = item.City.Province.Country.Name;
                    model.ProviceId = item.City.ProvincesId;
                    model.PartialVisitPlace = item.Place;
                    model.ImgPath = item.img_path;
                    vistPlaces.Add(model);
                }

                return ObjectSerilization.GetSerilizedObject(
                    "Visit Places found for the specified city", 
                    true, 
                    vistPlaces.OrderByDescending(o => o.trips).ToList());
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject(
                    "No Visit Places found for the specified city", 
                    false);
        }

        /// <summary>
        /// Acts as an upsert: an Id above zero edits the existing row, and zero or a negative Id
        /// inserts a new one. Both paths return the same "Updated" message with success true.
        /// </summary>
        public object AddNewVisitPlace(VisitplaceModal visitplaceModal)
        {
            if(visitplaceModal.Id > 0)
            {
                // Find checks tracked entities first, then the database. The returned row is then
                // edited in place, and SaveChanges writes just the changed columns.
                var visitPlace = db.VisitPlaces.Find(visitplaceModal.Id);
                visitPlace.Place = visitplaceModal.VisitPlace;
                visitPlace.CityId = visitplaceModal.CityId;
                visitPlace.img_path = visitplaceModal.ImgPath;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Visit Places Updated", true);
            }
            else
            {
                // New places start with IsDeleted false explicitly, so they pass the `!= true`
                // filters in the listing methods.
                var visitPlace = new VisitPlace();
                visitPlace.Place = visitplaceModal.VisitPlace;
                visitPlace.CityId = visitplaceModal.CityId;
                visitPlace.img_path = visitplaceModal.ImgPath;
                visitPlace.IsDeleted = false;
                db.VisitPlaces.Add(visitPlace);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Visit Places Updated", true);
            }

        }
        /// <summary>
        /// Upsert keyed on city.Id, following the same rule as AddNewVisitPlace. Only Name and
        /// ProvincesId are copied from the incoming object, whether it updates or inserts.
        /// </summary>
        public object UpdateCity(City city)
        {
            if (city.Id > 0)
            {
                var existingCity = db.Cities.Find(city.Id);
                existingCity.Name = city.Name;
                existingCity.ProvincesId = city.ProvincesId;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("City Updated", true);
            }
            else
            {
                // A fresh entity is built instead of adding the passed City, so any other values
                // set on the argument are not inserted.
                var newCity = new City();
                newCity.Name = city.Name;
                newCity.ProvincesId = city.ProvincesId;
                db.Cities.Add(newCity);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("City Updated", true);
            }

        }

        /// <summary>
        /// Returns Id/Name pairs for categories whose IS_Delted flag is not true. An empty result
        /// still comes back as success true.
        /// </summary>
        public object GetTripCategories()
        {
            var categories = db.TripCategories.Where(x => x.IS_Delted != true).ToList();
            var model = new List<TripCategoresModel>();
            if(categories != null)
            {
                foreach (var item in categories)
                {
                    var categoryModel = new TripCategoresModel();
                    categoryModel.Id = item.Id;
                    categoryModel.Name = item.Name;
                    model.Add(categoryModel);
                }
            }
            return ObjectSerilization.GetSerilizedObject("Catagories Found", true, model);
        }
        /// <summary>
        /// Pages a user's notifications through the Get_Notifications_By_UID stored procedure,
        /// passing user id, page number and rows per page as Int parameters.
        /// </summary>
        public object GetNotificationHistory(long UId, int pageNo, int pageSize)
        {
            // UId is a long but is sent as SqlDbType.Int, so the value must fit in a 32-bit int
            // when the parameter is converted.
            var userIdParam = new SqlParameter("UserId", SqlDbType.Int) { Value = UId };
            var pageNumberParam = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            var rowOfPageParam = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            var notifications = SpRepository<NotificationHistoryDTO>.GetListWithStoreProcedure("exec Get_Notifications_By_UID @UserId,@PageNumber,@RowOfPage", userIdParam, pageNumberParam, rowOfPageParam);
            if (notifications.Count > 0)
            {
                // Page size and total pages are read from the first returned row, so the procedure
                // has to repeat them on every row. pageNo is echoed from the argument. A page past
                // the end returns no rows and so gives the failure response.
                return ObjectSerilization.GetSerilizedObject("Notification Founds", true, notifications,notifications[0].PageSize,pageNo,notifications[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Notification Found", false);
            }
        }

        /// <summary>
        /// Hard-deletes one history row by key. A missing key returns success false without
        /// touching the database.
        /// </summary>
        public object DeletNotificationById(long NId)
        {
            var notification = db.NotificationHistories.Find(NId);
            if (notification != null)
            {
                db.NotificationHistories.Remove(notification);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Notification Deleted", true);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("No Notification Deleted", false);
        }

        /// <summary>
        /// Removes every history row whose UId matches, all saved in one SaveChanges. A user with
        /// no rows still gets the success response.
        /// </summary>
        public object DeleteAllNotification(long UId)
        {
            var notifications = db.NotificationHistories.Where(x=>x.UId == UId);
            if (notifications != null)
            {
                // RemoveRange enumerates the query, which loads the matching rows, and marks each
                // for deletion before the save.
                db.NotificationHistories.RemoveRange(notifications);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("All Notification Deleted", true);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("No Notification Deleted", false);
        }

        /// <summary>
        /// Inserts the passed entity itself, after forcing IS_Delted to false so it shows up in
        /// GetTripCategories. A null argument returns success false with the same message text.
        /// </summary>
        public object AddTripCategories(TripCategory tripCategory)
        {
            if (tripCategory != null)
            {
                tripCategory.IS_Delted = false;
                db.TripCategories.Add(tripCategory);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Categories has been Added", true);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("Categories has been Added", false);
        }

        /// <summary>
        /// Renames a category by Id. Only Name is copied, so other values on the argument are
        /// ignored.
        /// </summary>
        public object UpdateTripCategory(TripCategory tripCategory)
        {
            if(tripCategory != null)
            {
                var category = db.TripCategories.Find(tripCategory.Id);
                category.Name = tripCategory.Name;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Categories has been updatetd", true);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("Some thing wrong please try again", false);
        }

        /// <summary>
        /// Soft-deletes by setting IS_Delted, which hides the category from GetTripCategories while
        /// keeping the row.
        /// </summary>
        public object DeleteCategory(int Id)
        {
            var category = db.TripCategories.Find(Id);
            category.IS_Delted = true;
            db.SaveChanges();
            return ObjectSerilization.GetSerilizedWithoutObject("Categories has been deleted", true);
        }

        /// <summary>
        /// Soft-deletes a visit place so the listing methods skip it. An unknown id returns success
        /// false.
        /// </summary>
        public object DeleteVisitPlace(int id)
        {
            var visitPlace = db.VisitPlaces.Find(id);
            if (visitPlace != null)
            {
                visitPlace.IsDeleted = true;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Visit Place Deleted Successfully", true);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("Visit Place Not Found", false);
        }

        /// <summary>
        /// Sends a push message to every user whose RoleId equals noti.Id, using noti.Title and
        /// noti.Body. Users with a null or empty FirebaseToken are skipped.
        /// </summary>
        public object AllTravPushNotification(NotificationHistory noti)
        {
            // The user list is loaded outside the try block, so a database failure here escapes
            // instead of becoming a failure response.
            var users = db.Users.Where(x => x.RoleId == noti.Id).ToList();
            try
            {
                // Sends happen one at a time. If one throws, the loop stops and the catch returns
                // the exception message with false, and messages already sent stay sent.
                foreach(var item in users)
                {
                    if (item.FirebaseToken != null && item.FirebaseToken != "")
                    {
                        NotificationSender.SendNotification(item.FirebaseToken, noti.Body, noti.Title);
                    }
                }
                return ObjectSerilization.GetSerilizedWithoutObject("Notification sent successfuly", true);
            }
            catch(Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        /// <summary>
        /// Runs the TravellerCounter procedure and returns its single result row. A null result
        /// becomes "Not Found".
        /// </summary>
        public object GetTravCounters()
        {
            var counters = SpRepository<TravCounterModel>.GetSingleObjectWithStoreProcedure("exec TravellerCounter");
            if (counters != null)
            {
                return ObjectSerilization.GetSerilizedObject("Counter", true, counters);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Not Found", false);
            }
        }

        /// <summary>
        /// Blocks on GetRates before returning. The response payload is the fixed dictionary built
        /// below, keyed by currency code, with SAR set to 1.
        /// </summary>
        public  object getCurrency()
        {
           
                // `.Result` waits synchronously for the HTTP call to finish, so this method takes
                // as long as that request.
                var curency = GetRates().Result;
                var rates = new Dictionary<string, double>();
                rates.Add("EURO", 0.23);
                rates.Add("USD", 0.27);
                rates.Add("PKR", 75.13);
                rates.Add("SAR", 1);
                return ObjectSerilization.GetSerilizedObject("Rates",true, rates);
        }

        /// <summary>
        /// Fetches the latest rates JSON over HTTP and returns the raw body string. It returns null
        /// when the request, the status check or reading the body throws.
        /// </summary>
        public async static Task<string> GetRates()
        {
            string URL = "http://data.fixer.io/api/latest?access_key=YOUR_FIXER_ACCESS_KEY&symbols=PKR,USD,EU";
            var client = new System.Net.Http.HttpClient();
            // The full request URL is set as BaseAddress, and GetAsync("") then requests that same
            // address.
            client.BaseAddress = new Uri(URL);
           // HTTP GET
            client.DefaultRequestHeaders.Accept.Add(
            new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                // GetAsync is waited on with `.Result` while the body read is awaited.
                // EnsureSuccessStatusCode throws on any non-2xx status, which the catch turns into
                // null.
                System.Net.Http.HttpResponseMessage response = client.GetAsync("").Result;
                response.EnsureSuccessStatusCode();
                string result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                
                // Dispose runs only on the success path. When an exception is caught, the client
                // is left for the garbage collector.
                client.Dispose();
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the first user with an exact Email match and returns that user's FirebaseToken.
        /// A user with a null token still gets success true with a null payload.
        /// </summary>
        public object getFcmTokenByEmail(string email)
        {
            var user = db.Users.Where(x => x.Email == email).FirstOrDefault();
            if (user != null)
            {
                return ObjectSerilization.GetSerilizedObject("Token found", true, user.FirebaseToken);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Not Found", false);
            }
        }

        /// <summary>
        /// Saves an uploaded image through DocumentManager, then records it as an ImageLibarary
        /// row. The saved-image object is returned with its Id set to the new row's key.
        /// </summary>
        public object AddImageToLibrary(System.Web.HttpPostedFile postedFile, string fileName, string mimeType, int fileSize)
        {
            try
            {
                // Validate inputs
                if (postedFile == null)
                {
                    // The two argument checks run before any file is written, so bad input leaves
                    // neither a file nor a row.
                    return ObjectSerilization.GetSerilizedWithoutObject("Posted file cannot be null", false);
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("File name cannot be null or empty", false);
                }

                // A null result from SaveFileImage is treated as a failed save, and no library row
                // is added.
                var img = DocumentManager.SaveFileImage(postedFile, fileName, mimeType, fileSize);
                if (img == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Failed to save file", false);
                }

                var libraryImage = new ImageLibarary()
                {
                    ImagePath = img.ImagePath,
                    MimeType = img.MimeType,
                    Name = img.Name,
                    Size = img.Size
                };

                db.ImageLibararies.Add(libraryImage);
                db.SaveChanges();
                // The key is read after SaveChanges because that is when the inserted row's
                // generated Id is written back to the entity.
                img.Id = libraryImage.Id;
                return ObjectSerilization.GetSerilizedObject("Image saved to library successfully", true, img);
            }
            catch (InvalidOperationException ex)
            {
                // The InvalidOperationException handler has to come before the general Exception
                // one, since C# rejects a specific catch placed after a catch that already covers
                // it.
                return ObjectSerilization.GetSerilizedWithoutObject("File operation failed: " + ex.Message, false);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while saving image to library: " + ex.Message, false);
            }
        }
        /// <summary>
        /// Returns one page of library images, newest first, along with page size, page number and
        /// total pages.
        /// </summary>
        public object getLibraryImages(int pageNo = 1, int pageSize = 10)
        {
            try
            {
                // Validate pagination parameters
                if (pageNo < 1) pageNo = 1;
                // pageNo below 1 becomes 1. pageSize below 1 becomes 10, and above 100 it is
                // capped at 100. For example, pageSize 0 gives 10 and 250 gives 100.
                if (pageSize < 1) pageSize = 10;
                if (pageSize > 100) pageSize = 100; // Prevent excessive data retrieval

                // Get total count for pagination info
                var totalCount = db.ImageLibararies.Count();
                
                // An empty library returns failure. A pageNo past the last page instead returns
                // success with an empty list.
                if (totalCount == 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("No images Found", false);
                }

                // Calculate pagination
                var skip = (pageNo - 1) * pageSize;
                // With 25 images and pageSize 10: skip = (3 − 1) × 10 = 20 for page 3, and
                // totalPages = ceil(25 / 10) = 3. Page 3 then holds the last 5 images.
                var totalPages = (int)Math.Ceiling((double)totalCount / pageSize);

                // Get paginated results
                var images = db.ImageLibararies
                    .OrderByDescending(o => o.Id) // Latest first
                    .Skip(skip)
                    .Take(pageSize)
                    .ToList();

                // Convert to model
                var model = new List<ImageLibraryDataModel>();
                // Copies each entity into the data model so the response does not carry tracked
                // entities.
                foreach (var item in images)
                {
                    var imageModel = new ImageLibraryDataModel();
                    imageModel.Id = item.Id;
                    imageModel.ImagePath = item.ImagePath;
                    imageModel.Size = item.Size;
                    imageModel.MimeType = item.MimeType;
                    imageModel.Name = item.Name;
                    model.Add(imageModel);
                }

                return ObjectSerilization.GetSerilizedObject("Images found", true, model, pageSize, pageNo, totalPages);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while retrieving images: " + ex.Message, false);
            }
        }
        /// <summary>
        /// Hard-deletes the library row by id. This method does not call DocumentManager or touch
        /// any saved file.
        /// </summary>
        public object delLibraryImage(int id)
        {
           var img = db.ImageLibararies.Find(id);
            if (img == null)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Image not found", false);
            }
            db.ImageLibararies.Remove(img);
            db.SaveChanges();
            return ObjectSerilization.GetSerilizedWithoutObject("Image has been deleted", true);
        }

        /// <summary>
        /// Like GetVisitPlaces but limited to one country, with the country reached through City
        /// and Province. Failures, including a missing Country on a province, come back as a
        /// failure response with the exception message.
        /// </summary>
        public object GetVisitPlacesByCountry(int countryId)
        {
            try
            {
                List<VistPlaces> vistPlaces = new List<VistPlaces>();

                // Get visit places by country ID using the existing relationship structure
                // First get all visit places, then filter by country ID through the City relationship
                var visitPlaces = db.VisitPlaces
                    .Where(x => x.IsDeleted != true)
                    .ToList()
                    .Where(x => x.City != null && x.City.Province != null && x.City.Province.CountryId == countryId)
                    .ToList();

                // The country filter runs in memory after every non-deleted place is loaded, and
                // it skips places whose City or Province is null so the navigation below does not
                // throw for them.
                if (visitPlaces.Count > 0)
                {
                    foreach (var item in visitPlaces)
                    {
                        VistPlaces model = new VistPlaces();
                        model.Id = item.Id;
                        model.trips = db.Trips.Where(x => x.ToVistId == item.Id).Count();
                        model.VistPlace = item.Place + ", " + item.City.Name + " , " + item.City.Province.Country.Name;
                        model.CityId = item.CityId;
                        model.ProviceId = item.City.ProvincesId;
                        model.PartialVisitPlace = item.Place;
                        model.CountryId = item.City.Province.Country.Id;
                        model.CountryName = item.City.Province.Country.Name;
                        model.ImgPath = item.img_path;
                        vistPlaces.Add(model);
                    }

                    return ObjectSerilization.GetSerilizedObject(
                        "Visit Places found for the specified country", 
                        true, 
                        vistPlaces.OrderByDescending(o => o.trips).ToList());
                }
                else
                {
                    return ObjectSerilization.GetSerilizedWithoutObject(
                        "No Visit Places found for the specified country", 
                        false);
                }
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(
                    "An error occurred while retrieving visit places by country: " + ex.Message, 
                    false);
            }
        }
        #region Cancellation Options Management

        /// <summary>
        /// Gets paginated list of cancellation options
        /// </summary>
        public object GetCancellationOptions(int pageNo = 1, int pageSize = 10)
        {
            // Pages non-deleted cancellation options newest first, with the same clamping and page
            // arithmetic as getLibraryImages.
            try
            {
                // Validate pagination parameters
                if (pageNo < 1) pageNo = 1;
                if (pageSize < 1) pageSize = 10;
                if (pageSize > 100) pageSize = 100; // Prevent excessive data retrieval

                // Get total count for pagination info
                var totalCount = db.CancellationOptions
                    .Where(x => x.IsDeleted != true)
                    .Count();

                // A zero count stops here. The count and the page query repeat the same IsDeleted
                // filter, so totalPages matches the rows that can be paged.
                if (totalCount == 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("No cancellation options found", false);
                }

                // Calculate pagination
                var skip = (pageNo - 1) * pageSize;
                // For example, 11 options with pageSize 5 give totalPages = ceil(2.2) = 3, and
                // page 3 skips 10 and returns 1 option.
                var totalPages = (int)Math.Ceiling((double)totalCount / pageSize);

                // Get paginated results
                var options = db.CancellationOptions
                    .Where(x => x.IsDeleted != true)
                    .OrderByDescending(o => o.Id) // Latest first
                    .Skip(skip)
                    .Take(pageSize)
                    .ToList();

                // Convert to model
                var model = new List<CancellationOptionDataModel>();
                foreach (var item in options)
                {
                    var cancellationOption = new CancellationOptionDataModel();
                    cancellationOption.Id = item.Id;
                    cancellationOption.Name = item.Name;
                    cancellationOption.PercentageToApply = item.PercentageToApply;
                    cancellationOption.DurationBeforeTripStart = item.DurationBeforeTripStart;
                    cancellationOption.Charges = item.Charges;
                    cancellationOption.Description = item.Description;
                    // Nullable flags default to false. A missing CreatedDate is shown as the
                    // current time of this call, not a stored value.
                    cancellationOption.IsActive = item.IsActive ?? false;
                    cancellationOption.IsDeleted = item.IsDeleted ?? false;
                    cancellationOption.CreatedDate = item.CreatedDate ?? DateTime.Now;
                    cancellationOption.ModifiedDate = item.ModifiedDate;
                    model.Add(cancellationOption);
                }

                return ObjectSerilization.GetSerilizedObject("Cancellation options found", true, model, pageSize, pageNo, totalPages);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while retrieving cancellation options: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Gets a specific cancellation option by ID
        /// </summary>
        public object GetCancellationOptionById(int id)
        {
            // Returns one option only if it exists and is not soft-deleted. A deleted id reads as
            // "not found".
            try
            {
                var cancellationOption = db.CancellationOptions
                    .FirstOrDefault(x => x.Id == id && x.IsDeleted != true);

                if (cancellationOption == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Cancellation option not found", false);
                }

                var model = new CancellationOptionDataModel();
                model.Id = cancellationOption.Id;
                model.Name = cancellationOption.Name;
                model.PercentageToApply = cancellationOption.PercentageToApply;
                model.DurationBeforeTripStart = cancellationOption.DurationBeforeTripStart;
                model.Charges = cancellationOption.Charges;
                model.Description = cancellationOption.Description;
                model.IsActive = cancellationOption.IsActive ?? false;
                model.IsDeleted = cancellationOption.IsDeleted ?? false;
                // Same null defaults as the paged list, so the same option can show a different
                // CreatedDate on each read when the column is null.
                model.CreatedDate = cancellationOption.CreatedDate ?? DateTime.Now;
                model.ModifiedDate = cancellationOption.ModifiedDate;

                return ObjectSerilization.GetSerilizedObject("Cancellation option found", true, model);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while retrieving cancellation option: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Adds a new cancellation option
        /// </summary>
        public object AddCancellationOption(CancellationOptionDataModel cancellationOption, long userId)
        {
            // The duplicate-name check runs before the range checks, so a duplicate name is
            // reported even when other fields are also invalid.
            try
            {
                // Check if name already exists
                var existingOption = db.CancellationOptions
                    .FirstOrDefault(x => x.Name == cancellationOption.Name && x.IsDeleted != true);

                // Uniqueness only counts non-deleted options, so a name freed by a soft delete can
                // be reused.
                if (existingOption != null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("A cancellation option with this name already exists", false);
                }

                // Validate input
                if (cancellationOption.DurationBeforeTripStart < 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Duration before trip start must be non-negative", false);
                }

                // PercentageToApply must lie within 0 to 100 inclusive. Duration and Charges only
                // need to be non-negative, with zero allowed.
                if (cancellationOption.PercentageToApply < 0 || cancellationOption.PercentageToApply > 100)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Percentage to apply must be between 0 and 100", false);
                }

                if (cancellationOption.Charges < 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Charges must be non-negative", false);
                }

                var newOption = new CancellationOption();
                newOption.Name = cancellationOption.Name;
                newOption.PercentageToApply = cancellationOption.PercentageToApply;
                newOption.DurationBeforeTripStart = cancellationOption.DurationBeforeTripStart;
                newOption.Charges = cancellationOption.Charges;
                newOption.Description = cancellationOption.Description;
                // IsActive comes from the caller, but IsDeleted and CreatedDate are set here
                // whatever the model holds.
                newOption.IsActive = cancellationOption.IsActive;
                newOption.IsDeleted = false;
                newOption.CreatedDate = DateTime.Now;

                db.CancellationOptions.Add(newOption);
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("Cancellation option added successfully", true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while adding cancellation option: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Updates an existing cancellation option
        /// </summary>
        public object UpdateCancellationOption(CancellationOptionDataModel cancellationOption, long userId)
        {
            // Validates in this order: the target exists and is not deleted, the name is not used
            // by another live option, then the ranges. Only the first failure is reported.
            try
            {
                var existingOption = db.CancellationOptions
                    .FirstOrDefault(x => x.Id == cancellationOption.Id && x.IsDeleted != true);

                if (existingOption == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Cancellation option not found", false);
                }

                // Check if name already exists for another record
                var sameNameOption = db.CancellationOptions
                    .FirstOrDefault(x => x.Name == cancellationOption.Name && x.Id != cancellationOption.Id && x.IsDeleted != true);

                if (sameNameOption != null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("A cancellation option with this name already exists", false);
                }

                // Validate input
                if (cancellationOption.DurationBeforeTripStart < 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Duration before trip start must be non-negative", false);
                }

                if (cancellationOption.PercentageToApply < 0 || cancellationOption.PercentageToApply > 100)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Percentage to apply must be between 0 and 100", false);
                }

                if (cancellationOption.Charges < 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Charges must be non-negative", false);
                }

                // Copies the editable values and stamps ModifiedDate. CreatedDate and IsDeleted
                // are left as stored.
                existingOption.Name = cancellationOption.Name;
                existingOption.PercentageToApply = cancellationOption.PercentageToApply;
                existingOption.DurationBeforeTripStart = cancellationOption.DurationBeforeTripStart;
                existingOption.Charges = cancellationOption.Charges;
                existingOption.Description = cancellationOption.Description;
                existingOption.IsActive = cancellationOption.IsActive;
                existingOption.ModifiedDate = DateTime.Now;

                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("Cancellation option updated successfully", true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while updating cancellation option: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Deletes a cancellation option (soft delete)
        /// </summary>
        public object DeleteCancellationOption(int id, long userId)
        {
            // Soft-deletes an option unless any trip still refers to it.
            try
            {
                var cancellationOption = db.CancellationOptions
                    .FirstOrDefault(x => x.Id == id && x.IsDeleted != true);

                if (cancellationOption == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Cancellation option not found", false);
                }

                // Check if this cancellation option is being used by any trips
                var tripsUsingOption = db.Trips
                    .Where(x => x.CancellationPolicy == id.ToString())
                    .Count();

                if (tripsUsingOption > 0)
                {
                    // The refusal message includes the number of trips still using the option.
                    return ObjectSerilization.GetSerilizedWithoutObject(
                        "Cannot delete this cancellation option as it is being used by " + tripsUsingOption + " trip(s)", 
                        false);
                }

                // Soft delete
                cancellationOption.IsDeleted = true;
                cancellationOption.ModifiedDate = DateTime.Now;
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("Cancellation option deleted successfully", true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while deleting cancellation option: " + ex.Message, false);
            }
        }

        /// <summary>
        /// Activates or deactivates a cancellation option
        /// </summary>
        public object ActivateDeactivateCancellationOption(int id, bool isActive, long userId)
        {
            // Sets IsActive to the given value and stamps ModifiedDate. Setting the value it
            // already has still saves and reports success.
            try
            {
                var cancellationOption = db.CancellationOptions
                    .FirstOrDefault(x => x.Id == id && x.IsDeleted != true);

                if (cancellationOption == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Cancellation option not found", false);
                }

                cancellationOption.IsActive = isActive;
                cancellationOption.ModifiedDate = DateTime.Now;
                db.SaveChanges();

                // The message word comes from the requested state, not from whether the stored
                // value changed.
                var status = isActive ? "activated" : "deactivated";
                return ObjectSerilization.GetSerilizedWithoutObject("Cancellation option " + status + " successfully", true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An error occurred while updating cancellation option status: " + ex.Message, false);
            }
        }

        #endregion
    }
}
