/*
 * Contract for shared lookups and admin helpers. It covers visit places by city, by country or
 * with counts, trip statuses and categories, currency, cancellation options, notification history
 * and pushes, FCM token lookup by email, and an image library. Calls return untyped objects, and
 * the paged calls take a page number and a page size.
 */
namespace Buisness.Core.UtitliesSection
{
    public interface IUtilities
    {
        object GetVisitPlaces();
        object GetVisitPlacesByCity(int cityId);
        object GetVisitPlacesByCountry(int countryId);
        object GetVistPlacesWithCount();
        object GetTripStatus();
        object AddNewVisitPlace(DataEntites.Model.Utilities.VisitplaceModal visitplaceModal);
        object AllTravPushNotification(DbContext.NotificationHistory noti);
        object GetTravCounters();
        object UpdateCity(DbContext.City city);
        object GetNotificationHistory(long UId,int pageNo, int pageSize);
        object DeletNotificationById(long NId);
        object DeleteAllNotification(long UId);
        object getFcmTokenByEmail(string email);
        object getCurrency();
        /// <summary>
        /// Paging defaults to page 1 with 10 items, the same as in getLibraryImages.
        /// </summary>
        object GetCancellationOptions(int pageNo = 1, int pageSize = 10);
        object GetCancellationOptionById(int id);
        /// <summary>
        /// Each change to a cancellation option takes the acting user's id along with the option or
        /// its id.
        /// </summary>
        object AddCancellationOption(DataEntites.Model.Utilities.CancellationOptionDataModel cancellationOption, long userId);
        object UpdateCancellationOption(DataEntites.Model.Utilities.CancellationOptionDataModel cancellationOption, long userId);
        object DeleteCancellationOption(int id, long userId);
        object ActivateDeactivateCancellationOption(int id, bool isActive, long userId);
        object GetTripCategories();
        object AddTripCategories(DbContext.TripCategory tripCategory);
        object UpdateTripCategory(DbContext.TripCategory tripCategory);
        object DeleteCategory(int Id);
        object DeleteVisitPlace(int id);
        /// <summary>
        /// This takes the uploaded file together with its name, MIME type and size as separate
        /// arguments.
        /// </summary>
        object AddImageToLibrary(System.Web.HttpPostedFile postedFile,string fileName,string mimeType,int fileSize);
        object getLibraryImages(int pageNo = 1, int pageSize = 10);
        object delLibraryImage(int id);
    }
}
