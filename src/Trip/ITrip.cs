/*
 * Contract for the trip service. It covers creating and updating trips and drafts, images and
 * reviews, status changes, listings that are paged, filtered or searched, comparison, views,
 * reports, notification logging and operator statistics. Most members return object, so results
 * have no compile-time shape. AddTripView returns nothing, NotificationLog returns a Task and
 * getTripBookings returns an int.
 */
using Buisness.Core.DbContext;
using DataEntites.Model.Trip;
using DataEntites.Model.Trip.ReportModel;
using DataEntites.Model.Trip.TripComparsion;
using DataEntites.Model.Trip.TripSearch;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Buisness.Core.Trip
{
    public interface ITrip
    {
        object ActiveDActiveTip(int id, bool Status);
        object ActiveDActiveTripReviewById(int id, bool Status);
        object ActiveDeActiveTripImage(int Id, bool Status);
        /// <summary>
        /// The optional callFrom defaults to an empty string when left out, as do callfrom on
        /// GetTripById and callFrom on UpdateTripStatus.
        /// </summary>
        object Addtrip(TripModel tripModel, long UserId, string callFrom = "");
        object UpdateTrip(TripModel tripModel);
        object AddTripImage(TripImages tripImages);
        object DeleteTripImage(int Id);
        object DeleteTripReviewById(int id);
        object GetTripById(long Id, long ViewId, int userroleId, string callfrom = "");
        object GetTripByUserId(long Id);
        object GetAllTripByUserId(long Id);
        object GetTripImagesByTripId(long Id);
        object GetTripReviewByTripId(long Id);
        object GetScheduleTripViews(long Id);
        /// <summary>
        /// This member and UpdateTripComment take the DataEntites TripReview model. It is named in
        /// full because the imported DbContext namespace also has a TripReview entity.
        /// </summary>
        object UpdateTripReview(DataEntites.Model.Trip.TripReview tripReview);
        object UpdateTripComment(DataEntites.Model.Trip.TripReview tripReview);
        object AddReview(DataEntites.Model.Trip.TripReview tripReview);
        /// <summary>
        /// Overloaded with the next member: one takes a single image string tagged by from, the
        /// other a list of TripTempImagesList items, and both take an Id.
        /// </summary>
        object TempTripImageUpload(string imageString, string from, long Id);
        object TempTripImageUpload(List<TripTempImagesList> imageString, long Id);
        object DeleteTempTripImage(string imageString);
        object GetAllStatusTrips(long Id, int pageNo, int pageSize);
        object GetRecommendedTrips(long Id, int pageNo, int pageSize);
        object GetBestOffers(long Id, int pageNo, int pageSize);
        object GetAllTrips(long loggInId, int pageNo, int pageSize);
        object GetAllBoostTrips(long loggedInId);
        object GetFavtTrips(long user_id, int pageNo, int pageSize);
        object UpdateTripStatus(long opratorId, TripStatus tripStatus, string callFrom = "");
        object TripCommpersion(TripComparison tripComparison);
        object TripFiltraion(TripFilter tripFilter, long loggedInId);
        object WebTripFiltraion(TripFilter tripFilter, long loggedInId, string type);
        object GetTripStatusCount();
        object GetAllTripForAdmin();
        /// <summary>
        /// Takes the DbContext Trip entity. It is qualified because, inside namespace
        /// Buisness.Core.Trip, the bare name Trip means that namespace.
        /// </summary>
        object UpdateBookingStatus(DbContext.Trip trip);
        void AddTripView(long UId, long TId);
        /// <summary>
        /// Returns a Task, so errors surface only when the caller awaits or inspects it.
        /// </summary>
        Task NotificationLog(long Uid, string Title, string Body);
        object GetOperatorTrips(long Id);
        object AddTripAsDefult(TripDefult tripDefult);
        object SearchTrip(string keyword, long loggedInId);
        object getTripByPlaceId(long place_id, long loogedInId, int pageNo, int pageSize);
        object getTripByOptId(long optId, long loggedInId);
        object SendSingleTripReport(long id, string Email);
        /// <summary>
        /// Overloaded: takes Uid alone, or Uid narrowed further by DId.
        /// </summary>
        object GetAllDraftTripsByUsers(long Uid);
        object GetAllDraftTripsByUsers(long Uid, long DId);
        object GetTripCountByUser(long UId);
        object GetOperatorGraphData(long UId);
        /// <summary>
        /// Takes an OperatorGraphModel request and, unlike its neighbours, returns a plain int.
        /// </summary>
        int getTripBookings(OperatorGraphModel req);
        object DeletDraftTrip(long Id);
        object GetTripByUserIdAndStatusId(long Id, int statusId, int pageNo, int pageSize);
        object GetTripByIdForShare(long Id);
    }
}
