/*
 * Backs the trip features of the application: posting, editing and activating trips, their images,
 * reviews, drafts, status changes, listings, filters and operator statistics. Writes go through
 * the one Entity Framework context held in a field, and some of them run inside a database
 * transaction. Most reads call stored procedures through SpRepository, which return flat
 * TripBasicInfo rows. Each row is then passed to getGenaricTrip, which adds prices, facilities,
 * reviews and a favourite flag, and, for detail views, images and the itinerary. Public methods
 * return either an ObjectSerilization result or an anonymous object with IsSuccess and Message,
 * instead of throwing.
 */
using Buisness.Core.DbContext;
using Buisness.Core.Promo;

using DataEntites.GeneraicRepositroy;
using DataEntites.Model.Admin.Trip;
using DataEntites.Model.AutoTask;
using DataEntites.Model.OperatorPackages;
using DataEntites.Model.Trip;
using DataEntites.Model.Trip.EmailModal;
using DataEntites.Model.Trip.OperatorReviews;
using DataEntites.Model.Trip.ReportModel;
using DataEntites.Model.Trip.TripComparsion;
using DataEntites.Model.Trip.TripPrice;
using DataEntites.Model.Trip.TripReviewModel;
using DataEntites.Model.Trip.TripSearch;
using DataEntites.Model.Trip.TripViewModel;
using DataEntites.Model.Trip.TripViewModels;
using DataEntites.Model.Utilities;
using Resolver;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using SelriRix.Notification.Services;

using Utilties.Genral;

using static System.Net.Mime.MediaTypeNames;

namespace Buisness.Core.Trip
{
    /// <summary>
    /// Exported to MEF under the ITrip contract, so callers get it through the interface. The
    /// composition container owns the instance, and with it the lifetime of the context field
    /// below.
    /// </summary>
    [Export(typeof(ITrip))]
    public class TripService : ITrip
    {
        /// <summary>
        /// One context is shared by every method on this instance, so entities loaded in one call
        /// stay tracked for later calls. Entity Framework contexts do not support concurrent use,
        /// so calls on one instance must not overlap. AddTripView runs on a background thread and
        /// opens its own context instead of using this one.
        /// </summary>
        SelriRixEntities db = new SelriRixEntities();

        /// <summary>
        /// Finds the trip by primary key and overwrites IsActive with the given flag. ActiveBy is
        /// always written as 1, whoever calls. An unknown id returns IsSuccess false and saves
        /// nothing. The anonymous result has the same shape as the other toggle methods below.
        /// </summary>
        public object ActiveDActiveTip(int id, bool Status)
        {
            var trip = db.Trips.Find(id);
            if (trip != null)
            {
                trip.IsActive = Status;
                trip.ActiveBy = 1;
                db.SaveChanges();
                return new { IsSuccess = true, Message = "Trip status updated" };
            }
            return new { IsSuccess = false, Message = "Trip not found, status not updated" };
        }
        /// <summary>
        /// Finds the review by key and sets its isActive flag. Reviews are created inactive by
        /// AddReview, so this is the call that makes a new review active. An unknown id returns
        /// failure and saves nothing.
        /// </summary>
        public object ActiveDActiveTripReviewById(int id, bool Status)
        {

            var review = db.TripReviews.Find(id);
            if (review != null)
            {
                review.isActive = Status;
                db.SaveChanges();
                return new { IsSuccess = true, Message = "Trip Review status updated" };
            }
            return new { IsSuccess = false, Message = "Trip Review not found, status not updated" };
        }
        /// <summary>
        /// Changes only the IsActive flag of the image row. The stored file and its URL are left as
        /// they are, so a deactivated image can be turned on again with nothing lost.
        /// </summary>
        public object ActiveDeActiveTripImage(int Id, bool Status)
        {
            var tripImage = db.TripImages.Find(Id);
            if (tripImage != null)
            {
                tripImage.IsActive = Status;
                db.SaveChanges();
                return new { IsSuccess = true, Message = "Trip images status updated" };
            }
            return new { IsSuccess = false, Message = "Trip images not found, status not updated" };
        }
        /// <summary>
        /// Posts a new trip and its child rows as one unit. In order it uses up a boost credit,
        /// checks the daily posting limit, maps and validates the trip, checks the promo code, and
        /// saves the trip to get its Id. It then adds itinerary days and tasks, images, facilities
        /// and the first status row, commits, and finally emails the operator. A callFrom of
        /// exactly "webiste" means images arrive as base64 data and are written to disk here. Any
        /// other value stores the image strings unchanged.
        /// </summary>
        public object Addtrip(TripModel tripModel, long UserId, string callFrom = "")
        {

            // Every SaveChanges below runs inside this transaction. The validation returns leave
            // the using block without Commit, and disposing an uncommitted transaction rolls it
            // back. So a boost credit taken earlier is restored when a later check, such as a
            // missing category, rejects the post.
            using (var transaction = db.Database.BeginTransaction())
            {
                try
                {
                    // IsBoost is nullable, and null is treated the same as false. Only an explicit
                    // true starts the boost checks.
                    if (tripModel.IsBoost != null && (bool)tripModel.IsBoost)
                    {
                        if (tripModel.Boost_Code == 0) return ObjectSerilization.GetSerilizedWithoutObject("Boost Code Required", false);
                        // The subscription must match the boost code, belong to the posting user
                        // and still be active. A code owned by another user is reported as not
                        // valid.
                        var boostSubscription = db.BoostPackageSubscriptions.FirstOrDefault(x => x.Id == tripModel.Boost_Code && x.UId == UserId && x.IS_Active == true);

                        if (boostSubscription == null) return ObjectSerilization.GetSerilizedWithoutObject("Boost Code is not vaild", false);
                        // A count of zero or less rejects the post. The subscription's active flag
                        // is not relied on alone, because the count is checked as well.
                        if (boostSubscription.RemningBoostTrips == 0 || boostSubscription.RemningBoostTrips < 0) return ObjectSerilization.GetSerilizedWithoutObject("You cannot use this boost code any more.Boost limit Reached", false);

                        // One credit is used per boosted trip. For example, with 1 remaining the
                        // count drops to 0, and the check below then deactivates the subscription,
                        // so the next use fails at the active-flag filter.
                        boostSubscription.RemningBoostTrips = boostSubscription.RemningBoostTrips - 1;

                        if (boostSubscription.RemningBoostTrips == 0)
                        {
                            boostSubscription.IS_Active = false;
                        }
                        // This save happens before the trip exists. It only becomes permanent if
                        // the transaction reaches Commit further down.
                        db.SaveChanges();
                    }
                    SqlParameter UID = new SqlParameter("@UserId", SqlDbType.BigInt) { Value = UserId };

                    // The stored procedure decides whether this user may post another trip today,
                    // based on UserId alone. It runs after the boost credit is taken, and
                    // rejecting here returns without Commit, so the credit is rolled back.
                    AllowToAddTrip tripAllowTModel = SpRepository<AllowToAddTrip>.GetSingleObjectWithStoreProcedure("exec Check_Limitaion_Of_Trip_Posting_BY_UserId @UserId", UID);
                    
                    if (!tripAllowTModel.IsAllow) return ObjectSerilization.GetSerilizedWithoutObject("Your today limit of trip posting has been exceeded", false);

                    // The entity is only built here. It is not added to the context until all
                    // validations pass, so a rejected model leaves nothing tracked.
                    var trip = new Core.DbContext.Trip();

                    trip.Title = tripModel.TripBasicInfo.Title;
                    trip.Details = tripModel.TripBasicInfo.Details;
                    trip.FromVistId = tripModel.TripBasicInfo.FromVistId;
                    trip.ToVistId = tripModel.TripBasicInfo.ToVistId;
                    trip.StartDateTime = tripModel.TripBasicInfo.StartDateTime;
                    trip.EndDateTime = tripModel.TripBasicInfo.EndDateTime;
                    trip.Duration = tripModel.TripBasicInfo.Duration;
                    // The stored price is taken from tripPrices.ActualAmount, not from
                    // TripBasicInfo.Amount, which is the field UpdateTrip reads.
                    trip.Amount = tripModel.tripPrices.ActualAmount;
                    trip.UId = UserId;
                    // All timestamps in this method use server-local time from DateTime.Now, not
                    // UTC.
                    trip.CreatedDate = DateTime.Now;
                    trip.ModifyById = UserId;
                    trip.ModifyDate = DateTime.Now;
                    // For non-website callers this is the final featured-image value. For website
                    // callers it is replaced a few lines below by the path of the saved file.
                    trip.FeaturesImage = tripModel.TripBasicInfo.FeaturesImage;
                    trip.IsActive = true;
                    trip.IsDelete = false;
                    trip.Is_Boost = tripModel.IsBoost != null ? tripModel.IsBoost : false;
                    trip.FromCountry = tripModel.TripBasicInfo.FromCountry;
                    trip.ToCountry = tripModel.TripBasicInfo.ToCountry;
                    trip.CancellationPolicy = tripModel.TripBasicInfo.CancellationPolicy;
                    trip.DocumentsRequired = tripModel.TripBasicInfo.DocumentsRequired;
                    trip.AgeRestrictions = tripModel.TripBasicInfo.AgeRestrictions;
                    trip.PetsAllowed = tripModel.TripBasicInfo.PetsAllowed;
                    trip.SmokingAllowed = tripModel.TripBasicInfo.SmokingAllowed;
                    trip.PartiesAllowed = tripModel.TripBasicInfo.PartiesAllowed;
                    // A category id of zero or less rejects the post. The country checks that
                    // follow use the same rule, so 0 means the field was not supplied.
                    if (tripModel.TripBasicInfo.CategoriesId > 0)
                        trip.CategoriesId = tripModel.TripBasicInfo.CategoriesId;
                    else return ObjectSerilization.GetSerilizedWithoutObject("Trip Categories Required", false);
                    if (tripModel.TripBasicInfo.FromCountry <= 0)
                        return ObjectSerilization.GetSerilizedWithoutObject("From Country is Required", false);
                    if (tripModel.TripBasicInfo.ToCountry <= 0)
                        return ObjectSerilization.GetSerilizedWithoutObject("To Country is Required", false);
                    // A discount is stored only when it is positive. Otherwise the entity keeps
                    // its default, and getGenaricTrip later treats that as no discount.
                    if (tripModel.tripPrices.DiscountPercentage > 0)
                    {
                        trip.DiscountPercentage = tripModel.tripPrices.DiscountPercentage;
                    }
                    //Promo Code Validation Check
                    if (tripModel.tripPrices.HavePromo && !string.IsNullOrEmpty(tripModel.tripPrices.PromoCode))
                    {
                        // The promo is matched by its key and must belong to the posting user. The
                        // check runs only when HavePromo is true and a code is present; otherwise
                        // no promo fields are set on the trip.
                        var promo = db.PromoTbls.FirstOrDefault(x => x.Promo_Key == tripModel.tripPrices.PromoCode && x.UId == UserId);
                        if (promo != null)
                        {
                            // The end date must be strictly later than now. For example, a promo
                            // that ended an hour ago is refused, while one ending tomorrow sets
                            // IS_PROMO_ACTIVE and links PROMO_ID.
                            if (promo.EndDate > DateTime.Now)
                            {
                                trip.IS_PROMO_ACTIVE = true;
                                trip.PROMO_ID = promo.Id;
                            }
                            else return ObjectSerilization.GetSerilizedWithoutObject("Selected Promo Code not valid any more", false);
                        }
                        else return ObjectSerilization.GetSerilizedWithoutObject("Selected Promo Code not exist", false);

                    }

                    // Only the JPEG data-URL header is removed before the rest is passed to
                    // SaveFile as base64. The stored value is whatever path SaveFile returns,
                    // saved under the shared TripImage folder.
                    if (tripModel.TripBasicInfo.BaseStringFeaturesImages != null && callFrom == "webiste")
                    {
                        trip.FeaturesImage = DocumentManager.SaveFile(tripModel.TripBasicInfo.BaseStringFeaturesImages.Replace("data:image/jpeg;base64,", ""), "~/Trip/TripImage/", ".jpg");
                    }

                    db.Trips.Add(trip);
                    // Saving here makes the database generate trip.Id. Every child row below needs
                    // that Id as its foreign key, so this save must come before them.
                    db.SaveChanges();

                    if (tripModel.IternaryPlan != null && tripModel.IternaryPlan.Count > 0)
                    {
                        foreach (var day in tripModel.IternaryPlan)
                        {
                            // Each day is saved on its own so that its generated Id is available
                            // for the DyId of its tasks. The tasks themselves are only added here
                            // and are written by the final SaveChanges.
                            var iteryPlan = new DbContext.Iternaryplan();
                            iteryPlan.TripId = trip.Id;
                            iteryPlan.DyaNumber = day.DayName;
                            db.Iternaryplans.Add(iteryPlan);
                            db.SaveChanges();
                            if (day.DayPlan != null && day.DayPlan.Count > 0)
                            {
                                foreach (var task in day.DayPlan)
                                {
                                    var dayplan = new DbContext.DayPlan();
                                    dayplan.DyId = iteryPlan.Id;
                                    dayplan.TaskDetails = task.TaskDetaisl;
                                    db.DayPlans.Add(dayplan);
                                }
                            }
                        }
                    }

                    // Website images are decoded and saved under a folder named after the new trip
                    // id. Images from other callers keep the URL they were sent with. All image
                    // rows share the final save.
                    if (tripModel.TripImages != null && tripModel.TripImages.Count > 0)
                    {
                        foreach (var item in tripModel.TripImages)
                        {
                            var TripImage = new DbContext.TripImage();
                            TripImage.TripId = trip.Id;
                            // TripImage.TripId is assigned on the line above, so the folder name
                            // already uses the trip's new Id. Swapping these two lines would put
                            // the files under folder 0.
                            TripImage.ImageUrl = callFrom == "webiste" ? DocumentManager.SaveFile(item.ImageUrl.Replace("data:image/jpeg;base64,", ""), "~/Trip/TripImage/" + TripImage.TripId.ToString() + "/", ".jpg") : item.ImageUrl;
                            TripImage.ModifyDate = DateTime.Now;
                            TripImage.MofifyBy = UserId;
                            TripImage.IsActive = true;
                            TripImage.CreatedDate = DateTime.Now;
                            db.TripImages.Add(TripImage);
                        }
                    }

                    if (tripModel.Faclities != null)
                    {
                        // A trip gets at most one facilities row. The four icon fields start as
                        // empty strings and are returned unchanged by getGenaricTrip.
                        var faclity = new DbContext.Facilty();

                        faclity.Accommodation = tripModel.Faclities.Accommodiation;
                        faclity.Transportation = tripModel.Faclities.Transportation;
                        faclity.TripId = trip.Id;
                        faclity.FacalitiesList = tripModel.Faclities.Facalities;
                        faclity.HaveTransport = tripModel.Faclities.HaveTransport;
                        faclity.HaveAccomodation = tripModel.Faclities.HaveAccomodation;
                        faclity.HaveMeals = tripModel.Faclities.HaveMeals;
                        faclity.HaveFirstAid = tripModel.Faclities.HaveFirstAid;
                        faclity.Icon_Accomodation = "";
                        faclity.Icon_Meals = "";
                        faclity.Icon_FirstAid = "";
                        faclity.Icon_Transport = "";




                        db.Facilties.Add(faclity);
                    }

                    // Every new trip starts with one active status row whose TripStatusId is 3.
                    // This is the same value that GetAllStatusTrips, GetAllTrips and
                    // GetAllBoostTrips pass as StatusId.
                    var tripStatus = new DbContext.TripCurrentStatu();
                    tripStatus.CreatedDate = DateTime.Now;
                    tripStatus.ModifyDate = DateTime.Now;
                    tripStatus.TripId = trip.Id;
                    tripStatus.IsAcive = true;
                    tripStatus.TripStatusId = 3;
                    db.TripCurrentStatus.Add(tripStatus);
                    // One save writes the tasks, images, facilities and status row together.
                    // Commit follows directly, so the trip becomes visible to other connections
                    // only from this point.
                    db.SaveChanges();
                    transaction.Commit();
                    #region Email To Operator
                    try
                    {
                        // This runs after Commit, so a missing user or place here cannot undo the
                        // post. The new Id and the city names of both visit places are written
                        // back into tripModel, because the email template reads them from there.
                        var Operator = db.Users.Find(UserId);

                        tripModel.TripBasicInfo.Id = trip.Id;
                        var fromPlace = db.VisitPlaces.Find(trip.FromVistId);
                        var toPlace = db.VisitPlaces.Find(trip.ToVistId);
                        tripModel.TripBasicInfo.FromPlaceName = fromPlace.City.Name;
                        tripModel.TripBasicInfo.ToPlaceName = toPlace.City.Name;
                        string OperatorEmail = EmailTemplates.TripPostEmail(tripModel, Operator.FullName);
                        EmailSender.SendEmail(Operator.Email, "Trip posted successfully", OperatorEmail);
                    }
                    catch (Exception)
                    {
                        // The trip is committed: a mail that cannot be built or sent does not undo the post
                    }
                    #endregion
                    // Success carries the new trip Id, so the caller can go straight to the posted
                    // trip.
                    return ObjectSerilization.GetSerilizedTripPostObject("Trip posted successfully", true, trip.Id);
                }
                catch (Exception ex)
                {
                    // Covers any exception raised before Commit, including failures of SaveFile
                    // and of the stored procedure. The exception message is returned as the
                    // failure text.
                    transaction.Rollback();
                    return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
                }
            }

        }

        /// <summary>
        /// Overwrites a fixed set of descriptive, date and price fields on an existing trip and
        /// saves them without a transaction. Categories, visit places, boost, discount and promo
        /// fields are never changed here. The result echoes the incoming model, not values read
        /// back from the database.
        /// </summary>
        public object UpdateTrip(TripModel tripModel)
        {
            var trip = db.Trips.Find(tripModel.TripBasicInfo.Id);
            if (trip != null)
            {
                try
                {
                    trip.Title = tripModel.TripBasicInfo.Title;
                    trip.Details = tripModel.TripBasicInfo.Details;
                    trip.Duration = tripModel.TripBasicInfo.Duration;
                    trip.ModifyDate = DateTime.Now;
                    trip.StartDateTime = tripModel.TripBasicInfo.StartDateTime;
                    trip.EndDateTime = tripModel.TripBasicInfo.EndDateTime;
                    // Unlike Addtrip, the price comes from TripBasicInfo.Amount, so callers must
                    // fill that field and not tripPrices.
                    trip.Amount = tripModel.TripBasicInfo.Amount;
                    trip.FromCountry = tripModel.TripBasicInfo.FromCountry;
                    trip.ToCountry = tripModel.TripBasicInfo.ToCountry;
                    trip.CancellationPolicy = tripModel.TripBasicInfo.CancellationPolicy;
                    trip.DocumentsRequired = tripModel.TripBasicInfo.DocumentsRequired;
                    trip.AgeRestrictions = tripModel.TripBasicInfo.AgeRestrictions;
                    trip.PetsAllowed = tripModel.TripBasicInfo.PetsAllowed;
                    trip.SmokingAllowed = tripModel.TripBasicInfo.SmokingAllowed;
                    trip.PartiesAllowed = tripModel.TripBasicInfo.PartiesAllowed;
                    if (!string.IsNullOrEmpty(tripModel.TripBasicInfo.FeaturesImage))
                    {
                        // A non-empty FeaturesImage is treated as file content for SaveFile and
                        // replaced with the saved path. The folder is named after
                        // TripBasicInfo.UId from the request. An empty value keeps the current
                        // image.
                        trip.FeaturesImage = DocumentManager.SaveFile(tripModel.TripBasicInfo.FeaturesImage, "~/Trip/TripFeatures/" + tripModel.TripBasicInfo.UId.ToString() + "/", ".jpg");
                    }
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedObject("Trip Updated", true, tripModel);
                }
                catch (Exception e)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Trip Update Failed: " + e.Message, false);
                }
            }
            // Reached only when Find returns null. The message includes the id that was asked for.
            return ObjectSerilization.GetSerilizedWithoutObject("No Trip found of given Id: " + tripModel.TripBasicInfo.Id.ToString(), false);

        }

        /// <summary>
        /// Saves one uploaded image file under the trip's folder and inserts its row. SaveFile
        /// writes to disk before the row is saved; the transaction covers only the database insert.
        /// </summary>
        public object AddTripImage(TripImages tripImages)
        {
            using (var transaction = db.Database.BeginTransaction())
                try
                {
                    var tripimage = new DbContext.TripImage();
                    tripimage.IsActive = true;
                    tripimage.CreatedDate = DateTime.Now;
                    tripimage.ModifyDate = DateTime.Now;
                    tripimage.TripId = tripImages.TripId;
                    // TripId is assigned one line earlier, so the folder name uses the real trip
                    // id.
                    tripimage.ImageUrl = DocumentManager.SaveFile(tripImages.ImageUrl, "~/Trip/TripImage/" + tripimage.TripId.ToString() + "/", ".jpg");
                    db.TripImages.Add(tripimage);
                    db.SaveChanges();
                    transaction.Commit();
                    // The Id is read after SaveChanges, when Entity Framework has filled in the
                    // generated key.
                    return new { IsSuccess = true, Message = "New trip image has been created ", Id = tripimage.Id };

                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    return new { IsSuccess = false, Message = e.Message };
                }
        }

        /// <summary>
        /// Deletes the file first and then the row, both inside the try. An unknown id makes
        /// tripimage null, so the next line throws and the catch returns the exception message with
        /// false.
        /// </summary>
        public object DeleteTripImage(int Id)
        {
            using (var transaction = db.Database.BeginTransaction())
                try
                {
                    var tripimage = db.TripImages.Find(Id);
                    DocumentManager.DeleteFile(tripimage.ImageUrl);
                    db.TripImages.Remove(tripimage);
                    db.SaveChanges();
                    transaction.Commit();
                    return ObjectSerilization.GetSerilizedWithoutObject("Trip Image Deleted", true);


                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    return ObjectSerilization.GetSerilizedWithoutObject(e.Message, false);
                }
        }

        /// <summary>
        /// Removes the review row permanently rather than deactivating it. Use
        /// ActiveDActiveTripReviewById to hide a review and keep it.
        /// </summary>
        public object DeleteTripReviewById(int id)
        {
            var TripReview = db.TripReviews.Find(id);
            if (TripReview != null)
            {
                db.TripReviews.Remove(TripReview);
                db.SaveChanges();
                return new { IsSuccess = true, Message = "Trip review deleted" };
            }
            return new { IsSuccess = false, Message = "Trip images not found, status not updated" };
        }

        /// <summary>
        /// Loads one trip through the stored procedure, using Type "T" to search by trip id. A
        /// positive ViewId records a view in the background. Mobile callers get a detailed model
        /// plus trips between the same two places. Every other caller gets the detailed model with
        /// logged-in id 0, so IsMyFavt is false for them.
        /// </summary>
        public object GetTripById(long Id, long ViewId, int userroleId, string callfrom = "")
        {
            SqlParameter TripId = new SqlParameter("SearchId", SqlDbType.BigInt) { Value = Id };
            SqlParameter Type = new SqlParameter("Type", SqlDbType.VarChar) { Value = "T" };
            TripBasicInfo tripBasicInfo = SpRepository<TripBasicInfo>.GetSingleObjectWithStoreProcedure("exec Get_Trip_By_User_Id_OR_STAUS_ID @SearchId,@Type", TripId, Type);
            if (tripBasicInfo != null)
            {
                if (ViewId > 0)
                {
                    // The delegate's BeginInvoke returns at once and runs AddTripView on a
                    // thread-pool thread. That method opens its own context and swallows its
                    // errors, so recording a view never delays or fails this response.
                    AddView addView = new AddView(AddTripView);
                    addView.BeginInvoke(ViewId, Id, null, null);
                }

                if (callfrom == "mobile")
                {
                    var SimilerTripsModal = new SimilerTripModel();

                    // Similar trips are looked up by the same destination and origin visit places
                    // as this trip. The rows are returned as they are, without going through
                    // getGenaricTrip.
                    SqlParameter toid = new SqlParameter("ToId", SqlDbType.Int) { Value = tripBasicInfo.ToVistId };
                    SqlParameter fromid = new SqlParameter("FromId", SqlDbType.Int) { Value = tripBasicInfo.FromVistId };
                    List<SimilarTripList> SimilarTripList = SpRepository<SimilarTripList>.GetListWithStoreProcedure("exec Get_Similar_Trips @ToId,@FromId", toid, fromid);
                    // For mobile, ViewId also serves as the logged-in user, so the favourite flag
                    // reflects the viewer.
                    SimilerTripsModal.SingleTrip = getGenaricTrip(tripBasicInfo, true, userroleId, ViewId);

                    foreach (var similer in SimilarTripList)
                    {
                        SimilerTripsModal.SimilartripsList.Add(similer);
                    }
                    return ObjectSerilization.GetSerilizedObject("Trip Found With Similar Data", true, SimilerTripsModal);
                }
                else
                {
                    if (userroleId == 3)
                    {
                        return ObjectSerilization.GetSerilizedObject("Trip Found", true, getGenaricTrip(tripBasicInfo, true, userroleId, 0));
                    }
                    else return ObjectSerilization.GetSerilizedObject("Trip Found", true, getGenaricTrip(tripBasicInfo, true, userroleId, 0));
                }


            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        /// <summary>
        /// Lists a user's trips through Get_Trip_By_User_Id as summary models. Role 3 sends
        /// getGenaricTrip down the per-trip review path, and id 0 leaves every IsMyFavt false.
        /// </summary>
        public object GetTripByUserId(long Id)
        {
            SqlParameter UserId = new SqlParameter("UserId", SqlDbType.Int) { Value = Id };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Trip_By_User_Id @UserId", UserId);
            if (tripBasicInfo.Count > 0)
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 3, 0));
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, tripModels);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        /// <summary>
        /// Builds a dashboard for one user. Trips from Get_All_Trip_By_User are mapped and sorted
        /// into status buckets. Then a second procedure supplies trips with reviews, which fill
        /// TopReviews. With no trips at all the method returns failure and does not run the review
        /// query.
        /// </summary>
        public object GetAllTripByUserId(long Id)
        {
            SqlParameter UserId = new SqlParameter("UserId", SqlDbType.Int) { Value = Id };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_All_Trip_By_User @UserId", UserId);
            if (tripBasicInfo.Count > 0)
            {
                var tripModels = new List<TripModel>();
                var totalTrips = new TotalTripsModal();

                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 3, 0));
                }

                if (tripModels.Any())
                {
                    var grouped = tripModels.GroupBy(x => x.TripStatus);
                    // Buckets are matched by exact status text. For example, statuses Complete,
                    // Complete and Hold give CompleteTrips two entries and Hold one, and the other
                    // three buckets stay null rather than empty. A status outside these five names
                    // goes into no bucket.
                    totalTrips.CompleteTrips = grouped.FirstOrDefault(x => x.Key == "Complete") != null ? grouped.FirstOrDefault(x => x.Key == "Complete").ToList() : null;
                    totalTrips.InProgressTrips = grouped.FirstOrDefault(x => x.Key == "In Progress") != null ? grouped.FirstOrDefault(x => x.Key == "In Progress").ToList() : null;
                    totalTrips.Schedule = grouped.FirstOrDefault(x => x.Key == "Schedule") != null ? grouped.FirstOrDefault(x => x.Key == "Schedule").ToList() : null;
                    totalTrips.Hold = grouped.FirstOrDefault(x => x.Key == "Hold") != null ? grouped.FirstOrDefault(x => x.Key == "Hold").ToList() : null;
                    totalTrips.Cancel = grouped.FirstOrDefault(x => x.Key == "Cancel") != null ? grouped.FirstOrDefault(x => x.Key == "Cancel").ToList() : null;
                }
                // A new parameter object is needed because a SqlParameter can belong to only one
                // parameter collection, and the first one is still attached to the earlier
                // command.
                SqlParameter _UserId = new SqlParameter("UserId", SqlDbType.Int) { Value = Id };
                List<TripBasicInfo> tripsWithReviews = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Trip_By_User_Id_With_Reviews @UserId", _UserId);
                if (tripsWithReviews.Any())
                {
                    foreach (var trip in tripsWithReviews)
                    {
                        totalTrips.TopReviews.Add(getGenaricTrip(trip, false, 3, 0));
                    }
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, totalTrips);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        public object GetTripImagesByTripId(long Id)
        {
            // Uses the stored function mapped on the context, not SpRepository. An empty result is
            // reported as failure.
            var tripImages = db.Get_TripImage_By_TripId(Id).ToList();
            if (tripImages.Count > 0)
            {

                return ObjectSerilization.GetSerilizedObject("Trip Images Found", true, tripImages);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Image found", false);
            }
        }

        public object GetTripReviewByTripId(long Id)
        {
            SqlParameter TripId = new SqlParameter("TripId", SqlDbType.BigInt) { Value = Id };
            // Returns the raw review rows for one trip. No models are built and no active filter
            // is applied here.
            List<OperatorTripReviews> getOperatorReviews = SpRepository<OperatorTripReviews>.GetListWithStoreProcedure("exec Get_Review_By_Trip_Id @TripId", TripId);
            if (getOperatorReviews.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Reviews Founds", true, getOperatorReviews);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Reviews Founds", false);
            }
        }

        /// <summary>
        /// Flattens every view of every trip owned by the user into one list, with the trip's title
        /// and status and the viewer's name. TripViews is queried once per trip, and each viewer's
        /// User is loaded through its navigation property.
        /// </summary>
        public object GetScheduleTripViews(long Id)
        {

            var viewList = new List<TripViewsModel>();
            SqlParameter UserId = new SqlParameter("UserId", SqlDbType.Int) { Value = Id };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Trip_By_User_Id @UserId", UserId);
            if (tripBasicInfo.Count > 0)
            {
                foreach (var item in tripBasicInfo)
                {
                    var tripViews = db.TripViews.Where(x => x.TId == item.Id).ToList();

                    foreach (var tripView in tripViews)
                    {
                        var tripViewsModel = new TripViewsModel();
                        tripViewsModel.TId = item.Id.GetValueOrDefault();
                        tripViewsModel.TripTitle = item.Title;
                        tripViewsModel.TripStatus = item.TripStatus;
                        tripViewsModel.UId = tripView.UId;
                        tripViewsModel.TravName = tripView.User.FullName;
                        // A view without a stored date is shown with the current time, not left
                        // empty.
                        tripViewsModel.Dtm = tripView.CreatedDate != null ? (DateTime)tripView.CreatedDate : DateTime.Now;
                        viewList.Add(tripViewsModel);
                    }
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, viewList);
            }
            else
            {
                // No trips is still reported as success, with an empty list, unlike the other list
                // methods here.
                return ObjectSerilization.GetSerilizedObject("No Trip Found", true, viewList);
            }
        }

        public object UpdateTripReview(DataEntites.Model.Trip.TripReview tripReview)
        {
            // Only the review text is replaced. Stars, status, comment and active flag keep their
            // stored values.
            var reivew = db.TripReviews.Find(tripReview.Id);
            if (reivew != null)
            {
                reivew.Reviews = tripReview.Reviews;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedObject("Trip Reviews Updated", true, tripReview);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No Reviews found of give Id", false);
        }

        public object UpdateTripComment(DataEntites.Model.Trip.TripReview tripReview)
        {
            // Updates the moderation fields, Status and Comment, but not the review text.
            var reivew = db.TripReviews.Find(tripReview.Id);
            if (reivew != null)
            {
                reivew.Status = tripReview.Status;
                reivew.Comment = tripReview.Comment;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Trip Review Updated", true);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No Reviews found of give Id", false);
        }


        /// <summary>
        /// Turns one TripBasicInfo row into a TripModel that every listing and detail method
        /// returns. roleId chooses which review queries run, logginuserId drives the favourite
        /// flag, and isDetials adds images and the itinerary. A null row gives an empty TripModel.
        /// Every call costs several queries, so lists cost that much per trip.
        /// </summary>
        private TripModel getGenaricTrip(TripBasicInfo tripBasicInfo, bool isDetials, int roleId, long logginuserId)
        {
            var tripModel = new TripModel();

            if (tripBasicInfo != null)
            {
                tripModel.TripBasicInfo = tripBasicInfo;


                // Two parameter objects with the same value are needed because the else branch
                // uses the operator id in two separate procedure calls, and a SqlParameter cannot
                // join two commands.
                SqlParameter operatorId1 = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = tripBasicInfo.UId };
                SqlParameter operatorId2 = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = tripBasicInfo.UId };
                SqlParameter tripId = new SqlParameter("TripId", SqlDbType.BigInt) { Value = tripBasicInfo.Id };


                var TripReviews = new List<OperatorsReviews>();
                var TripReviewsCounts = new ReviewsCount();

                // Role 3 gets only the reviews of this trip for its operator. Every other role
                // gets the operator's reviews across all trips, plus the totals and average stars.
                if (roleId > 0 && roleId == 3)
                {
                    TripReviews = SpRepository<OperatorsReviews>.GetListWithStoreProcedure("exec Get_Operators_Review_By_TId @OperatorId,@TripId", operatorId1, tripId);
                }
                else
                {
                    TripReviewsCounts = SpRepository<ReviewsCount>.GetSingleObjectWithStoreProcedure("exec TotalReviewsAndAvgStarts @OperatorId", operatorId2);
                    TripReviews = SpRepository<OperatorsReviews>.GetListWithStoreProcedure("exec Get_Operators_Review @OperatorId", operatorId1);
                }
                // With id 0 no query runs and the flag is false. Otherwise the flag is true when a
                // FavtTrips row links this user to this trip.
                if (logginuserId != 0)
                {
                    var favourite = db.FavtTrips.Where(x => x.user_id == logginuserId && x.trip_id == tripBasicInfo.Id).FirstOrDefault();
                    if (favourite != null)
                        tripModel.IsMyFavt = true;
                    else tripModel.IsMyFavt = false;
                }
                else
                {
                    tripModel.IsMyFavt = false;
                }
                // The rating totals are copied from the counts only when the review list has at
                // least one entry; otherwise the model keeps its defaults.
                if (TripReviews.Count > 0)
                {
                    tripModel.AvgStars = TripReviewsCounts.AvgStars;
                    tripModel.TotalRevews = TripReviewsCounts.TotalReviews;
                }
                tripModel.TripStatus = tripBasicInfo.TripStatus;
                tripModel.IsBoost = tripBasicInfo.IsBoost;
                // The current price is Amount times (100 minus discount) divided by 100. For
                // example, Amount 200 with a discount of 15 gives 200 × 85 / 100 = 170. A null or
                // zero discount goes to the else branch.
                if (tripBasicInfo.DiscountPercentage != null && tripBasicInfo.DiscountPercentage > 0)
                {
                    tripModel.tripPrices.ActualAmount = tripBasicInfo.Amount;
                    tripModel.tripPrices.CurrentAmount = (double)((tripBasicInfo.Amount * (100 - tripBasicInfo.DiscountPercentage)) / 100);
                    tripModel.tripPrices.DiscountPercentage = (double)tripBasicInfo.DiscountPercentage;
                    tripModel.tripPrices.HavePromo = tripBasicInfo.Is_Promo;
                    tripModel.tripPrices.PromoCode = tripBasicInfo.PromoCode;
                    // Id.Value requires the row to have an Id. Every procedure feeding this method
                    // must return one, or the call throws.
                    tripModel.tripPrices.trip_id = tripBasicInfo.Id.Value;
                    tripModel.tripPrices.user_id = tripBasicInfo.UId;
                    tripModel.tripPrices.PromoCode = tripBasicInfo.PromoCode;
                }
                else
                {
                    // With no discount, the current price equals the actual price and the discount
                    // is set to 0 explicitly.
                    tripModel.tripPrices.ActualAmount = tripBasicInfo.Amount;
                    tripModel.tripPrices.CurrentAmount = tripBasicInfo.Amount;
                    tripModel.tripPrices.DiscountPercentage = 0;
                    tripModel.tripPrices.PromoCode = tripBasicInfo.PromoCode;
                    tripModel.tripPrices.HavePromo = tripBasicInfo.Is_Promo;
                    tripModel.tripPrices.trip_id = tripBasicInfo.Id.Value;
                    tripModel.tripPrices.user_id = tripBasicInfo.UId;
                    tripModel.tripPrices.PromoCode = tripBasicInfo.PromoCode;
                }

                // Only the first facilities row of the trip is used, which matches Addtrip
                // creating at most one.
                var faclity = db.Facilties.Where(x => x.TripId == tripBasicInfo.Id).FirstOrDefault();

                if (faclity != null)
                {
                    tripModel.Faclities.Id = faclity.Id;
                    // Null text fields become empty strings, so clients get a string. The flags
                    // and icons are copied as they are stored.
                    tripModel.Faclities.Transportation = faclity.Transportation != null ? faclity.Transportation : "";
                    tripModel.Faclities.Facalities = faclity.FacalitiesList != null ? faclity.FacalitiesList : "";
                    tripModel.Faclities.Accommodiation = faclity.Accommodation != null ? faclity.Accommodation : "";

                    tripModel.Faclities.HaveTransport = faclity.HaveTransport;
                    tripModel.Faclities.HaveAccomodation = faclity.HaveAccomodation;

                    tripModel.Faclities.HaveMeals = faclity.HaveMeals;
                    tripModel.Faclities.HaveFirstAid = faclity.HaveFirstAid;

                    tripModel.Faclities.Icon_Accomodation = faclity.Icon_Accomodation;
                    tripModel.Faclities.Icon_Meals = faclity.Icon_Meals;
                    tripModel.Faclities.Icon_FirstAid = faclity.Icon_FirstAid;
                    tripModel.Faclities.Icon_Transport = faclity.Icon_Transport;
                }

                // Only detail callers pass true. List methods pass false, so they skip the image
                // and itinerary queries for each trip.
                if (isDetials)
                {
                    if (TripReviews.Count() > 0)
                    {

                        tripModel.TripReviews = TripReviews;
                    }



                    // Images are not filtered by IsActive. The flag is copied into each model, so
                    // the client decides whether to hide inactive images.
                    var tripimages = db.TripImages.Where(x => x.TripId == tripBasicInfo.Id);
                    if (tripimages.Any())
                    {
                        foreach (var tripimage in tripimages)
                        {
                            var imagesModel = new TripImages();
                            imagesModel.Id = tripimage.Id;
                            imagesModel.IsActive = tripimage.IsActive;
                            imagesModel.CreatedDate = tripimage.CreatedDate;
                            imagesModel.ImageUrl = tripimage.ImageUrl;
                            imagesModel.ModifyDate = tripimage.ModifyDate;
                            imagesModel.ModifybyId = tripimage.MofifyBy;
                            tripModel.TripImages.Add(imagesModel);
                        }
                    }

                    var iternaryPlansdb = db.Iternaryplans.Where(x => x.TripId == tripBasicInfo.Id).ToList();
                    if (iternaryPlansdb.Count > 0)
                    {
                        foreach (var day in iternaryPlansdb)
                        {
                            var dayPlanModel = new IternaryPlan();
                            dayPlanModel.Id = day.Id;
                            dayPlanModel.DayName = day.DyaNumber;
                            // A day's tasks come through the DayPlans navigation property, so each
                            // day loads its tasks separately.
                            if (day.DayPlans.Count > 0)
                            {
                                foreach (var task in day.DayPlans)
                                {
                                    var taskModel = new DataEntites.Model.Trip.DayPlan();
                                    taskModel.DayId = task.DyId;
                                    taskModel.TaskDetaisl = task.TaskDetails;
                                    taskModel.Id = task.Id;
                                    dayPlanModel.DayPlan.Add(taskModel);
                                }
                            }
                            tripModel.IternaryPlan.Add(dayPlanModel);
                        }
                    }

                }
            }

            return tripModel;
        }

        /// <summary>
        /// Allows one review per user per trip. A new review is stored inactive with Status true.
        /// The operator named in the request then gets a push message if they have a token, and a
        /// NotificationHistory row in either case.
        /// </summary>
        public object AddReview(DataEntites.Model.Trip.TripReview tripReview)
        {
            try
            {

                var existingReview = db.TripReviews.Where(x => x.TId == tripReview.TId && x.UId == tripReview.UId).FirstOrDefault();
                if (existingReview != null)
                {


                    return ObjectSerilization.GetSerilizedWithoutObject("You already rated this trip.", true);
                }
                else
                {
                    var TripReview = new DbContext.TripReview();
                    TripReview.isActive = false;
                    TripReview.TId = tripReview.TId;
                    TripReview.UId = tripReview.UId;
                    TripReview.OperatorId = tripReview.OperatorId;
                    TripReview.CreatedDate = DateTime.Now;
                    TripReview.Reviews = tripReview.Reviews;
                    TripReview.Status = true;
                    TripReview.Stars = tripReview.Stars;
                    db.TripReviews.Add(TripReview);
                    db.SaveChanges();
                    var user = db.Users.Find(tripReview.OperatorId);

                    if (user != null)
                    {
                        var trip = db.Trips.Find(tripReview.TId);
                        // A push message needs a non-empty token. Without one the operator still
                        // gets the history row below.
                        if (user.FirebaseToken != null && !string.IsNullOrEmpty(user.FirebaseToken))
                        {

                            NotificationSender.SendNotification(user.FirebaseToken, "You have a review of your trip " + trip.Title, "Trip Review");

                        }

                        // The history row is saved through the shared context. Waiting on the task
                        // keeps that save from overlapping with other work on the same context,
                        // and lets a failure reach the catch below.
                        var taskNotification = Task.Run(() => NotificationLog(user.Id, "Trip Review", $"You have a review of your trip " + trip.Title));
                        taskNotification.Wait();


                    }

                }

                return ObjectSerilization.GetSerilizedWithoutObject("Review Added", true);
            }
            catch (Exception e)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(e.Message, false);
            }
        }

        // Temp Cation for Trip Proccessing on Front End

        public object TempTripImageUpload(string imageString, string from, long Id)
        {
            // Saves one base64 image under the trip's TripImage folder before the trip is posted.
            // For "web" callers the input must be a data URL: splitting on commas and taking
            // element 1 keeps the part after the header. An input with no comma throws
            // IndexOutOfRangeException, which is not caught here.
            string result = "";

            if (from == "web")
            {
                result = DocumentManager.SaveFile(imageString.Split(',')[1], "~/Trip/TripImage/" + Id.ToString() + "/", ".jpg");
            }
            else
            {
                result = DocumentManager.SaveFile(imageString, "~/Trip/TripImage/" + Id.ToString() + "/", ".jpg");
            }

            // Every '~' is removed from the returned path, so a virtual path starting with ~/
            // comes back site-relative.
            return ObjectSerilization.GetSerilizedWithoutObject(result.Replace("~", ""), true);
        }

        /// <summary>
        /// Batch form of the upload above. Every item must be a data URL with a comma. Files are
        /// saved one by one, so an exception part-way leaves the files already written. An empty
        /// list returns failure.
        /// </summary>
        public object TempTripImageUpload(List<TripTempImagesList> imageString, long Id)
        {
            if (imageString.Any())
            {
                List<string> images = new List<string>();
                foreach (var item in imageString)
                {
                    string result = DocumentManager.SaveFile(item.ImageString.Split(',')[1], "~/Trip/TripImage/" + Id.ToString() + "/", ".jpg");
                    images.Add(result.Replace("~", ""));
                }
                return ObjectSerilization.GetSerilizedObject("Temp Image resolved", true, images);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No image found in request", false);
        }

        public object DeleteTempTripImage(string imageString)
        {
            // The && means DeleteFile runs only for paths that IsTripImagePath accepts. Anything
            // outside the TripImage folder is reported as not deleted.
            var isDeleted = IsTripImagePath(imageString) && DocumentManager.DeleteFile(imageString);
            if (isDeleted)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Image deleted to server", true);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Image not deleted to server or may be not exit in directory", false);
            }
        }

        /// <summary>
        /// Normalises the path before checking it: backslashes become forward slashes, leading
        /// tildes are removed and a leading slash is added. For example, ~\Trip\TripImage\7\a.jpg
        /// becomes /Trip/TripImage/7/a.jpg and is accepted, and the case of the prefix is ignored.
        /// Null, empty or whitespace input returns false.
        /// </summary>
        private static bool IsTripImagePath(string imagePath)
        {
            if (string.IsNullOrWhiteSpace(imagePath)) return false;
            string path = imagePath.Replace('\\', '/').TrimStart('~');
            if (!path.StartsWith("/")) path = "/" + path;
            // Any segment that is only dots and spaces is refused, such as ".", ".." or " .. ". So
            // /Trip/TripImage/../x.jpg is rejected even though it starts with the prefix. Empty
            // segments from doubled slashes are allowed.
            if (path.Split('/').Any(s => s.Length > 0 && s.Trim().Trim('.').Length == 0)) return false;
            return path.StartsWith("/Trip/TripImage/", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lists one page of trips with status 3. Boosted trips are placed among the others: the
        /// first boost goes at index 1 and each later one three places further on. When there is no
        /// room left, the boost is added at the end. The paging numbers are read from the first
        /// row.
        /// </summary>
        public object GetAllStatusTrips(long Id, int pageNo, int pageSize)
        {
            SqlParameter StatusId = new SqlParameter("StatusId", SqlDbType.Int) { Value = 3 };
            SqlParameter PageNumber = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPage = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Trip_BY_StatusId @StatusId,@PageNumber,@RowOfPage", StatusId, PageNumber, RowOfPage);
            if (tripBasicInfo.Count > 0)

            {
                // This is a deferred query over the list already in memory, so Any, First and Skip
                // each enumerate it again. The order of boosted trips follows the procedure's row
                // order.
                var BoostTrip = tripBasicInfo.Where(x => x.IsBoost);
                var OtherTrip = tripBasicInfo.Where(x => x.IsBoost == false).ToList();
                var tripModels = new List<TripModel>();
                foreach (var trip in OtherTrip)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, Id));
                }

                if (OtherTrip.Count() > 0)
                {
                    if (BoostTrip.Any())
                    {
                        // Example with five normal trips O1–O5 and boosts B1–B3. B1 goes in at
                        // index 1, giving O1 B1 O2 O3 O4 O5. B2 is at position 4 and 5 ≥ 3, so the
                        // list becomes O1 B1 O2 O3 B2 O4 O5. B3 is at position 7 and 5 ≥ 6 fails,
                        // so B3 is added at the end.
                        int insertPosition = 1;
                        tripModels.Insert(insertPosition, getGenaricTrip(BoostTrip.First(), false, 4, Id));
                        foreach (var Boost in BoostTrip.Skip(1))
                        {
                            insertPosition = insertPosition + 3;
                            // The guard keeps the insert index within the list. Each earlier boost
                            // has already made the list one longer, so an insert that passes the
                            // check never goes past the end.
                            if (OtherTrip.Count() >= insertPosition - 1)
                            { tripModels.Insert(insertPosition, getGenaricTrip(Boost, false, 4, Id)); }
                            else { tripModels.Add(getGenaricTrip(Boost, false, 4, Id)); }
                        }
                    }
                }
                else
                {
                    // With no normal trips on the page, the boosted trips are simply listed in
                    // procedure order.
                    if (BoostTrip.Any())
                    {
                        foreach (var Boost in BoostTrip)
                        {
                            tripModels.Add(getGenaricTrip(Boost, false, 4, Id));
                        }
                    }
                }

                // Page size, page number and total pages are taken from row 0, on the assumption
                // that every row of the page carries the same values.
                return ObjectSerilization.GetSerilizedObject("Trips Found", true, tripModels, tripBasicInfo[0].PageSize, tripBasicInfo[0].PageNo, tripBasicInfo[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        /// <summary>
        /// Recommended trips are listed in procedure order with no boost placement. The caller's id
        /// is used only for the favourite flags.
        /// </summary>
        public object GetRecommendedTrips(long Id, int pageNo, int pageSize)
        {
            SqlParameter PageNumber = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPage = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Recommended_Trips @PageNumber,@RowOfPage", PageNumber, RowOfPage);
            if (tripBasicInfo.Count > 0)
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, Id));
                }
                return ObjectSerilization.GetSerilizedObject("Recommended Trips Found", true, tripModels, tripBasicInfo[0].PageSize, tripBasicInfo[0].PageNo, tripBasicInfo[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Recommended Trips Found", false);
            }
        }

        /// <summary>
        /// Uses the same boost placement as GetAllStatusTrips: index 1 first, then every third
        /// index, with extra boosts added at the end. Only the procedure and the messages differ.
        /// </summary>
        public object GetBestOffers(long Id, int pageNo, int pageSize)
        {
            SqlParameter PageNumber = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPage = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Best_Offers @PageNumber,@RowOfPage", PageNumber, RowOfPage);

            if (tripBasicInfo.Count > 0)
            {
                var BoostTrip = tripBasicInfo.Where(x => x.IsBoost);
                var OtherTrip = tripBasicInfo.Where(x => x.IsBoost == false).ToList();
                var tripModels = new List<TripModel>();
                foreach (var trip in OtherTrip)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, Id));
                }

                if (OtherTrip.Count() > 0)
                {
                    if (BoostTrip.Any())
                    {
                        int insertPosition = 1;
                        tripModels.Insert(insertPosition, getGenaricTrip(BoostTrip.First(), false, 4, Id));
                        foreach (var Boost in BoostTrip.Skip(1))
                        {
                            insertPosition = insertPosition + 3;
                            if (OtherTrip.Count() >= insertPosition - 1)
                            { tripModels.Insert(insertPosition, getGenaricTrip(Boost, false, 4, Id)); }
                            else { tripModels.Add(getGenaricTrip(Boost, false, 4, Id)); }
                        }
                    }
                }
                else
                {
                    if (BoostTrip.Any())
                    {
                        foreach (var Boost in BoostTrip)
                        {
                            tripModels.Add(getGenaricTrip(Boost, false, 4, Id));
                        }
                    }
                }

                return ObjectSerilization.GetSerilizedObject("Best Offers Found", true, tripModels, tripBasicInfo[0].PageSize, tripBasicInfo[0].PageNo, tripBasicInfo[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Best Offers Found", false);
            }
        }

        /// <summary>
        /// Runs the same procedure with the same status 3 and boost placement as GetAllStatusTrips.
        /// The only difference is that the parameter is named as the logged-in user.
        /// </summary>
        public object GetAllTrips(long loggInId, int pageNo, int pageSize)
        {
            SqlParameter StatusId = new SqlParameter("StatusId", SqlDbType.Int) { Value = 3 };
            SqlParameter PageNumber = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPage = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Trip_BY_StatusId @StatusId,@PageNumber,@RowOfPage", StatusId, PageNumber, RowOfPage);
            if (tripBasicInfo.Count > 0)
            {
                var BoostTrip = tripBasicInfo.Where(x => x.IsBoost);
                var OtherTrip = tripBasicInfo.Where(x => x.IsBoost == false).ToList();
                var tripModels = new List<TripModel>();
                foreach (var trip in OtherTrip)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, loggInId));
                }

                if (OtherTrip.Count() > 0)
                {
                    if (BoostTrip.Any())
                    {
                        int insertPosition = 1;
                        tripModels.Insert(insertPosition, getGenaricTrip(BoostTrip.First(), false, 4, loggInId));
                        foreach (var Boost in BoostTrip.Skip(1))
                        {
                            insertPosition = insertPosition + 3;
                            if (OtherTrip.Count() >= insertPosition - 1)
                            { tripModels.Insert(insertPosition, getGenaricTrip(Boost, false, 4, loggInId)); }
                            else { tripModels.Add(getGenaricTrip(Boost, false, 4, loggInId)); }
                        }
                    }
                }
                else
                {
                    if (BoostTrip.Any())
                    {
                        foreach (var Boost in BoostTrip)
                        {
                            tripModels.Add(getGenaricTrip(Boost, false, 4, loggInId));
                        }
                    }
                }

                return ObjectSerilization.GetSerilizedObject("Trips Found", true, tripModels, tripBasicInfo[0].PageSize, tripBasicInfo[0].PageNo, tripBasicInfo[0].TotalPage);

            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        /// <summary>
        /// Returns every boosted trip with status 3 in one unpaged list, in procedure order, with
        /// favourite flags for the caller.
        /// </summary>
        public object GetAllBoostTrips(long loggedInId)
        {
            SqlParameter StatusId = new SqlParameter("StatusId", SqlDbType.Int) { Value = 3 };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_BOOST_Trip_BY_StatusId @StatusId", StatusId);
            if (tripBasicInfo.Count > 0)
            {

                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, loggedInId));
                }
                return ObjectSerilization.GetSerilizedObject("Trips Found", true, tripModels);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        public object GetFavtTrips(long user_id, int pageNo, int pageSize)
        {
            // The traveller id is both the procedure filter and the logged-in id, so IsMyFavt is
            // computed for each returned trip.
            SqlParameter TrevlerId = new SqlParameter("TrevlerId", SqlDbType.BigInt) { Value = user_id };
            SqlParameter PageNumber = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPage = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec GetFavtTrips @TrevlerId,@PageNumber,@RowOfPage", TrevlerId, PageNumber, RowOfPage);
            if (tripBasicInfo.Count > 0)
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, user_id));
                }

                return ObjectSerilization.GetSerilizedObject("Trips Found", true, tripModels, tripBasicInfo[0].PageSize, tripBasicInfo[0].PageNo, tripBasicInfo[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        /// <summary>
        /// Adds a new active status row and deactivates the earlier ones. An empty callFrom applies
        /// the operator rules first. For status 5, every booking of the trip gets a cancellation
        /// push message, a history row and an email. Any exception, including a missing
        /// current-status row, becomes a failure result.
        /// </summary>
        public object UpdateTripStatus(long opratorId, TripStatus tripStatus, string callFrom = "")
        {



            try
            {
                SqlParameter TripId = new SqlParameter("TripId", SqlDbType.Int) { Value = tripStatus.TripId };
                var currentTripStatus = SpRepository<CurrentTripStatus>.GetSingleObjectWithStoreProcedure("exec GetTripCurrentStatusValue @TripId", TripId);

                if (string.IsNullOrEmpty(callFrom))
                {
                    // Start date minus now, in days, must be above 2 for the update to go ahead.
                    // For example, a start 1.5 days away gives 1.5 and is refused, 3 days away
                    // passes, and a start in the past gives a negative value and is refused.
                    if ((currentTripStatus.StartDateTime - DateTime.Now).TotalDays <= 2)
                    {
                        return ObjectSerilization.GetSerilizedWithoutObject("You cannot update status of this trip", false);
                    }
                    if (tripStatus.StatusId == 1 || tripStatus.StatusId == 2)
                    {
                        return ObjectSerilization.GetSerilizedWithoutObject("You cannot update status of this trip", false);
                    }
                }
                var status = new Core.DbContext.TripCurrentStatu();
                status.CreatedDate = DateTime.Now;
                status.ModifyDate = DateTime.Now;
                status.TripId = tripStatus.TripId;
                status.TripStatusId = tripStatus.StatusId;
                status.IsAcive = true;
                // The new row is only added to the context here. It is written by the SaveChanges
                // inside the transaction below, after the reset.
                db.TripCurrentStatus.Add(status);

                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // The stored function runs at once and marks the trip's existing status
                        // rows inactive. SaveChanges then inserts the new row. Because of this
                        // order, the new row is not caught by the reset and stays the only active
                        // status.
                        var updateStatus = db.UpdateAllTripCurrentStatusToFalse(tripStatus.TripId);
                        db.SaveChanges();
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        // The rethrow sends the error to the outer catch, which returns its
                        // message. The booking notifications below are then skipped.
                        throw;
                    }
                }

                var bookings = db.TripBookings.Where(x => x.TId == tripStatus.TripId).ToList();
                // Bookings are loaded for every status change, but only status 5 uses them, to
                // tell each booked traveller.
                if (tripStatus.StatusId == 5)
                {
                    foreach (var item in bookings)
                    {
                        if (item.User.FirebaseToken != null && !string.IsNullOrEmpty(item.User.FirebaseToken))
                        {
                            // The message text comes from the notification tray entry titled
                            // TripCancelled. If that entry is missing, no push message or history
                            // row is sent, but the email still goes out.
                            var notification = db.NotificationTrayTbls.Where(x => x.Title == "TripCancelled").FirstOrDefault();
                            if (notification != null)
                            {
                                NotificationSender.SendNotification(item.User.FirebaseToken, notification.NotificationMessage, notification.Title);
                                var taskNotification = Task.Run(() => NotificationLog(item.User.Id, notification.Title, notification.NotificationMessage));
                                taskNotification.Wait();
                            }
                        }
                        // The email is sent to every booking's user, whether or not they have a
                        // push token. Its details come from the booking's Trip and User navigation
                        // properties.
                        var StringEmail = SendTripCancelledEmailHtml(item.User.FullName, item.Trip.User.FullName, item.Trip.Title,
                   item.Id.ToString(), "Cancelled", item.Trip.StartDateTime.ToLongDateString(), item.Trip.Duration + " days", item.CreatedDate.ToLongDateString());
                        EmailSender.SendEmail(item.User.Email, "Trip Cancelled", StringEmail);
                    }

                }
                return ObjectSerilization.GetSerilizedWithoutObject("Status Updated", true);
            }
            catch (Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        public object TripCommpersion(TripComparison tripComparison)
        {
            // Compares trips between two places using the procedure's columns directly. An empty
            // result is reported as failure.
            SqlParameter FromId = new SqlParameter("FromId", SqlDbType.BigInt) { Value = tripComparison.FromId };
            SqlParameter ToId = new SqlParameter("ToId", SqlDbType.BigInt) { Value = tripComparison.ToId };
            var tripComparisons = SpRepository<TripComparison>.GetListWithStoreProcedure("exec Get_TrimpCompression_From_To @FromId,@ToId ", FromId, ToId);
            if (tripComparisons.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Trip Founds", true, tripComparisons);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Founds", false);
            }
        }

        public object TripFiltraion(TripFilter tripFilter, long loggedInId)
        {
            SqlParameter FromId = new SqlParameter("FromId", SqlDbType.Int) { Value = tripFilter.FromId };
            SqlParameter ToId = new SqlParameter("ToId", SqlDbType.Int) { Value = tripFilter.ToId };
            SqlParameter StartDate = new SqlParameter("StartDate", SqlDbType.Date) { Value = tripFilter.StartDate };
            // A start date in the past is replaced by now. For example, a filter dated last week
            // searches from today. Only the date part is sent, because the parameter type is Date.
            if (tripFilter.StartDate < DateTime.Now)
            {
                StartDate = new SqlParameter("StartDate", SqlDbType.Date) { Value = DateTime.Now };
            }
            SqlParameter Title = new SqlParameter("Title", SqlDbType.VarChar) { Value = tripFilter.Title != null ? tripFilter.Title : "" };
            SqlParameter MinAmount = new SqlParameter("MinAmount", SqlDbType.Float) { Value = tripFilter.MinAmount };
            SqlParameter MaxAmount = new SqlParameter("MaxAmount", SqlDbType.Float) { Value = tripFilter.MaxAmount };
            // Stored procedure arguments are matched by position in the exec text. Here @MaxAmount
            // comes before @MinAmount, so the procedure gets them in that order, not in the order
            // they are declared above.
            var tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Filterd_Trip @FromId,@ToId,@StartDate,@MaxAmount,@MinAmount,@Title", FromId, ToId, StartDate,
               MaxAmount, MinAmount, Title);

            if (tripBasicInfo.Count > 0)
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, loggedInId));
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, tripModels);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Founds", false);
        }

        /// <summary>
        /// The website filter sends places, category, title and a caller-chosen Type to the
        /// WebFilter procedure. Each row is mapped as a summary for the logged-in user. A null
        /// title is sent as an empty string.
        /// </summary>
        public object WebTripFiltraion(TripFilter tripFilter, long loggedInId, string type)
        {
            SqlParameter FromId = new SqlParameter("FromId", SqlDbType.Int) { Value = tripFilter.FromId };
            SqlParameter ToId = new SqlParameter("ToId", SqlDbType.Int) { Value = tripFilter.ToId };
            SqlParameter StartDate = new SqlParameter("StartDate", SqlDbType.Date) { Value = tripFilter.StartDate };
            SqlParameter catId = new SqlParameter("CatId", SqlDbType.Int) { Value = tripFilter.cat_Id };

            if (tripFilter.StartDate < DateTime.Now)
            {
                StartDate = new SqlParameter("StartDate", SqlDbType.Date) { Value = DateTime.Now };
            }
            SqlParameter Title = new SqlParameter("Title", SqlDbType.VarChar) { Value = tripFilter.Title != null ? tripFilter.Title : "" };
            SqlParameter ReqType = new SqlParameter("Type", SqlDbType.VarChar) { Value = type };
            var tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure(
                "exec WebFilter @FromId,@ToId,@CatId,@Title,@Type", FromId, ToId,
               catId, Title, ReqType);

            if (tripBasicInfo.Count > 0)
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, loggedInId));
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, tripModels);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Founds", false);
        }
        /// <summary>
        /// Builds the HTML cancellation email by string concatenation. The booking id appears both
        /// in the text and as the large heading, and the dates arrive already formatted by the
        /// caller.
        /// </summary>
        private string SendTripCancelledEmailHtml(string travllerName, string operatorName, string tripTitle, string bookingId, string status, string startDate, string durations, string bookedDate)
        {

            string html = "<h4> Dear " + travllerName + "  ,</h4>" +

                        "<p> You Booking Reference <b> #" + bookingId + "</b> trip is <b> Cancelled</b> by " + operatorName + " please contact tour operator for details.Our contact channels are open for disputes and complains.</p>" +
                        "<p>As per <span style='color:blue'>Trip</span><span style='color:orange'>Jero</span> policy you are obliged to inform or notify Tour Operator in any kind of changes to Booked Trip</p>" +

                        "<div align='center'><h2>Booking Reference #</h2><h1>" + bookingId + "</h1></div>" +

                        "<div><h2>Booking Details</h2>" +
                            "<ol>" +
                            "<li>Tour Operator:" + operatorName + "</li>" +
                            "<li>Trip Name:" + tripTitle + "</li>" +
                            "<li>Status: Cancelled</li>" +
                            "<li>Start Date:" + startDate + "</li>" +
                            "<li>Durations:" + durations + "</li>" +
                            "<li>Booked Date:" + bookedDate + "</li>" +
                            "</ol></div>" +
                        "<div><b>Disclaimer:</b> <span style='color:blue'>Trip</span><span style='color:orange'>Jero</span>, does not handles or responsible for financial losses of either party, SelriRix is facility provider to query trips and operators.Our contact channels are open for disputes and complains.</div>" +
                        "<br><br><div align='center'>" +
                        "\r\n                                © <span style='color:blue'>Trip</span><span style='color:orange'>Jero</span>, 2020. All rights reserved." +
                        "\r\n                                SelriRix.example | Sample City, Exampleland" +
                        "\r\n                                </div>";
            return html;
        }

        /// <summary>
        /// Builds the HTML publish-confirmation body. The trip id appears twice, and Published Date
        /// is the server's local time at the moment of the call, in the default DateTime format.
        /// </summary>
        private string NewTripEmailHtml(string tripId, string operatorName, string tripTitle, string startDate, string endDate, string durations)
        {

            string html = "<h4> Dear "+ operatorName+",</h4>" +
                        "<div align='center'>" +
                        "<p>Your Add / Tip has been published and now it is visible to all travelers connected on SelriRix. As per our policy you are obliged to inform or notify traveler in any kind of changes to Trip.</p>" +
                         "<p>Trip Publish #" + tripId + "</p>" +
                        "</div>" +
                        "<div align='center'><h2>Trip Publish #</h2><h1>" + tripId + "</h1></div>" +

                        "<div><h2>Trip Details</h2>" +
                            "<ol>" +
                            "<li>Tour Operator:" + operatorName + "</li>" +
                            "<li>Trip Name:" + tripTitle + "</li>" +
                            "<li>Status: Active</li>" +
                            "<li>Start Date:" + startDate + "</li>" +
                            "<li>End: Date:" + endDate + "</li>" +
                            "<li>Duration:" + durations + "</li>" +
                            "<li>Published Date:" + DateTime.Now.ToString() + "</li>" +
                            "</ol></div>" +
                        "<div><b>Disclaimer:</b> <span style='color:blue'>Trip</span><span style='color:orange'>Jero</span>, does not handles or responsible for financial losses of either party, SelriRix is facility provider to query trips and operators.Our contact channels are open for disputes and complains.</div>" +
                        "<br><br><div align='center'>" +
                        "\r\n                                © <span style='color:blue'>Trip</span><span style='color:orange'>Jero</span>, 2020. All rights reserved." +
                        "\r\n                                SelriRix.example | Sample City, Exampleland" +
                        "\r\n                                </div>";
            return html;
        }

        public object GetTripStatusCount()
        {
            
            // Takes no parameters and returns the procedure's count rows as they are. An empty
            // result is reported as failure.
            var tripStatusCounts = SpRepository<TripStatusCount>.GetListWithStoreProcedure("exec GetTripStatusCounts");
            if (tripStatusCounts.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Trip Count Founds", true, tripStatusCounts);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Founds", false);
            }
        }

        public object GetAllTripForAdmin()
        {
           
            // Returns the admin trip rows from the procedure without running them through
            // getGenaricTrip.
            var trips = SpRepository<DataEntites.Model.Admin.Trip.Trip>.GetListWithStoreProcedure("exec GetTripForAdmin");
            if (trips.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Trip Count Founds", true, trips);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Founds", false);
            }
        }

        /// <summary>
        /// Copies only NO_MORE_BOOKING from the incoming entity; all other fields of the argument
        /// are ignored. The message compares the flag with true, so a null value reads as
        /// de-activated.
        /// </summary>
        public object UpdateBookingStatus(DbContext.Trip trip)
        {
            string Message = "";
            var storedTrip = db.Trips.Find(trip.Id);
            if (storedTrip != null)
            {
                storedTrip.NO_MORE_BOOKING = trip.NO_MORE_BOOKING;
                db.SaveChanges();
                Message = trip.NO_MORE_BOOKING == true ? "No  more booking activated" : "No  more booking de activated";
                return ObjectSerilization.GetSerilizedWithoutObject(Message, true);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);

        }

        /// <summary>
        /// Signature used with BeginInvoke in GetTripById, so that AddTripView runs off the request
        /// thread.
        /// </summary>
        private delegate void AddView(long UId, long TId);

        /// <summary>
        /// Records at most one view per user and trip: a second visit finds the existing row and
        /// adds nothing. It uses its own context because it runs on a background thread, and any
        /// exception is swallowed so callers are never affected.
        /// </summary>
        public void AddTripView(long UId, long TId)
        {
            try
            {
                using (var db = new SelriRixEntities())
                {
                    var existingView = db.TripViews.FirstOrDefault(x => x.UId == UId && x.TId == TId);
                    if (existingView == null)
                    {
                        var tripView = new DbContext.TripView();
                        tripView.TId = TId;
                        tripView.UId = UId;
                        tripView.CreatedDate = DateTime.Now;
                        db.TripViews.Add(tripView);
                        db.SaveChanges();
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Writes one NotificationHistory row through the shared context. The callers in this class
        /// block on the returned task, so the save has finished before they touch the context
        /// again.
        /// </summary>
        public async Task NotificationLog(long Uid, string Title, string Body)
        {
            NotificationHistory notificationHistory = new NotificationHistory();
            notificationHistory.UId = Uid;
            notificationHistory.Title = Title;
            notificationHistory.Body = Body;
            notificationHistory.CreatedDate = DateTime.Now;
            db.NotificationHistories.Add(notificationHistory);
            await db.SaveChangesAsync();

        }

        /// <summary>
        /// Uses the same procedure and mapping as GetTripByUserId, so both return the same
        /// summaries.
        /// </summary>
        public object GetOperatorTrips(long Id)
        {
            SqlParameter UserId = new SqlParameter("UserId", SqlDbType.Int) { Value = Id };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Trip_By_User_Id @UserId", UserId);
            if (tripBasicInfo.Count > 0)
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 3, 0));
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, tripModels);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        /// <summary>
        /// Saves a draft trip. If Id is positive and matches a row, its serialized TripString is
        /// replaced and the progress flags are merged. Otherwise a new draft is inserted with all
        /// three flags false, whatever the request says. An Id that matches no row goes to the
        /// insert path.
        /// </summary>
        public object AddTripAsDefult(TripDefult tripDefult)
        {
            if (tripDefult != null)
            {
                var savedDraft = new DefultTripModal();
                if (tripDefult.Id > 0)
                {
                    var draft = db.TripDefults.Find(tripDefult.Id);
                    if (draft != null)
                    {

                        draft.TripString = tripDefult.TripString;
                        savedDraft.Id = draft.Id;
                        draft.ModifyDate = DateTime.Now;
                        // The progress flags can be set but never cleared. For example, stored
                        // false and incoming true gives true, and stored true and incoming false
                        // stays true.
                        draft.IS_FacilitiesDone = draft.IS_FacilitiesDone == false ? tripDefult.IS_FacilitiesDone : true;
                        draft.IS_ItnaryPlaneDone = draft.IS_ItnaryPlaneDone == false ? tripDefult.IS_ItnaryPlaneDone : true;
                        draft.IS_TripImagesDone = draft.IS_TripImagesDone == false ? tripDefult.IS_TripImagesDone : true;
                        db.SaveChanges();
                        return ObjectSerilization.GetSerilizedObject("Trip Save as defult sucessfully", true, savedDraft);
                    }
                }
                tripDefult.CreatedDate = DateTime.Now;
                tripDefult.TripString = tripDefult.TripString;
                tripDefult.ModifyDate = DateTime.Now;
                tripDefult.IS_FacilitiesDone = false;
                tripDefult.IS_ItnaryPlaneDone = false;
                tripDefult.IS_TripImagesDone = false;
                db.TripDefults.Add(tripDefult);
                db.SaveChanges();
                savedDraft.Id = tripDefult.Id;
                return ObjectSerilization.GetSerilizedObject("Trip Save as defult sucessfully", true, savedDraft);
            }
            else return ObjectSerilization.GetSerilizedWithoutObject("Defult trip data not supplied", false);
        }

        public object SearchTrip(string keyword, long loggedInId)
        {
            // The keyword goes to the search procedure unchanged; the procedure alone decides how
            // it is matched.
            SqlParameter KeyWord = new SqlParameter("KeyWord", SqlDbType.VarChar) { Value = keyword };

            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec SearcTrips @KeyWord", KeyWord);
            if (tripBasicInfo.Any())
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, loggedInId));
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, tripModels);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        public object getTripByPlaceId(long place_id, long loogedInId, int pageNo, int pageSize)
        {
            // The place id is sent as a VarChar parameter, so the procedure gets its text form.
            // The operator and draft queries below do the same with their ids.
            SqlParameter placeId = new SqlParameter("placeId", SqlDbType.VarChar) { Value = place_id };
            SqlParameter PageNumber = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPage = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec GetTripsByPlaceId @placeId,@PageNumber,@RowOfPage", placeId, PageNumber, RowOfPage);
            if (tripBasicInfo.Any())
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, loogedInId));
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, tripModels, tripBasicInfo[0].PageSize, tripBasicInfo[0].PageNo, tripBasicInfo[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }

        }

        public object getTripByOptId(long optId, long loggedInId)
        {
            // Returns the operator's trips from GetScheduleTripsByOptId, each mapped as a summary
            // for the logged-in viewer.
            SqlParameter operatorId = new SqlParameter("optId", SqlDbType.VarChar) { Value = optId };

            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec GetScheduleTripsByOptId @optId", operatorId);
            if (tripBasicInfo.Any())
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, loggedInId));
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, tripModels);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }

        }

        public object SendSingleTripReport(long id, string Email)
        {
            SqlParameter TripId = new SqlParameter("TripId", SqlDbType.Int) { Value = id };
            // Builds the full report from a single procedure row and emails it to whatever address
            // the caller passes in. A null row means failure and no email.
            var tripReport = SpRepository<CompleteTripModal>.GetSingleObjectWithStoreProcedure("exec Get_Complete_Trip_Report @TripId", TripId);
            if (tripReport != null)
            {
                string StringEmail = EmailTemplates.CompleteTripEmailString(tripReport);
                EmailSender.SendEmail(Email, "Complete trip Details", StringEmail);
                return ObjectSerilization.GetSerilizedWithoutObject("Report Sent to your registred email", true);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("No Report available for requried trip ", false);
        }

        public object GetAllDraftTripsByUsers(long Uid)
        {
            // Returns the operator's draft summaries from the procedure. The overload below
            // returns one full draft entity.
            SqlParameter uid = new SqlParameter("OptId", SqlDbType.VarChar) { Value = Uid };
            var draftTrips = SpRepository<DraftModel>.GetListWithStoreProcedure("exec GETDraftTrips @OptId", uid);
            if (draftTrips.Any())
            {
                return ObjectSerilization.GetSerilizedObject("Draft Trips Founds", true, draftTrips);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No Draft Trips Founds", false);

        }

        public object GetAllDraftTripsByUsers(long Uid, long DId)
        {

            // The draft must match both its id and its owner, so asking with another user's id
            // finds nothing.
            var draft = db.TripDefults.Where(x => x.UId == Uid && x.Id == DId).FirstOrDefault();
            if (draft != null)
            {
                return ObjectSerilization.GetSerilizedObject("Draft Trips Founds", true, draft);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No Draft Trips Founds", false);

        }

        public object GetTripCountByUser(long UId)
        {
            SqlParameter id = new SqlParameter("UserId", SqlDbType.BigInt) { Value = UId };
            // A single row of counts comes back from the procedure. A null row means failure.
            var TripCount = SpRepository<TripCountByUserModel>.GetSingleObjectWithStoreProcedure("exec GetAllUsersTripCounts @UserId", id);
            if (TripCount != null)
            {
                return ObjectSerilization.GetSerilizedObject("Trip Count Found", true, TripCount);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found For Cout", false);
        }

        /// <summary>
        /// Builds twelve entries for the current calendar year. Each entry gets the number of the
        /// operator's trips created in that month and the sum of their bookings. If the procedure
        /// returns no rows, the months are still returned with success, but monthlyTripData is left
        /// unset.
        /// </summary>
        public object GetOperatorGraphData(long UId)
        {
            string Year = DateTime.Now.ToString("yyyy");
            var monthList = new List<MonthList>();
            for (int i = 0; i < 12; i++)
            {
                MonthList list = new MonthList();
                list.month = i + 1;
                list.year = int.Parse(Year);
                monthList.Add(list);
            }
            SqlParameter optId = new SqlParameter("optId", SqlDbType.VarChar) { Value = UId };
            List<OperatorGraphModel> operatorGraphs = SpRepository<OperatorGraphModel>.GetListWithStoreProcedure("exec GetAllTripsByOptIDWithBookings @optId", optId);
            if (operatorGraphs.Any())
            {
                for (int i = 0; i < monthList.Count; i++)
                {

                    MonthList list = monthList[i];
                    int count = 0;
                    int TotalBooking = 0;
                    foreach (var trip in operatorGraphs)
                    {

                        // Only the creation date counts. For example, a trip created in March of
                        // this year adds 1 to month 3, and one created in March of last year is
                        // ignored.
                        if (trip.CreatedDate.Month == list.month && trip.CreatedDate.Year == list.year)
                        {
                            count = count + 1;
                            // Calls the booking-count procedure once for each matching trip. A
                            // busy year therefore means many extra round trips.
                            TotalBooking = TotalBooking + getTripBookings(trip);

                        }
                    }

                    MonthlyTripData monthlyTripData = new MonthlyTripData();

                    monthlyTripData.TotalTripPosted = count;
                    monthlyTripData.TotalBookings = TotalBooking;

                    monthList[i].monthlyTripData = monthlyTripData;


                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, monthList);
            }
            else
            {
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, monthList);
            }
        }
        /// <summary>
        /// Looks up the booking total of one trip and returns 0 when the procedure returns no row.
        /// </summary>
        public int getTripBookings(OperatorGraphModel req)
        {

            SqlParameter tripId = new SqlParameter("tripId", SqlDbType.VarChar) { Value = req.Id };
            var TripBookings = SpRepository<OperatorGraphModel>.GetSingleObjectWithStoreProcedure("exec GETBookingCountsByTripId  @tripId", tripId);
            if (TripBookings != null)
            {
                return TripBookings.TotalBookings;
            }
            else
            {
                return 0;
            }
        }

        public object DeletDraftTrip(long Id)
        {
            // Finds the draft by key only and deletes it permanently.
            var tripDeft = db.TripDefults.Find(Id);
            if (tripDeft != null)
            {
                db.TripDefults.Remove(tripDeft);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Trip Deleted", true);
            }
            else return ObjectSerilization.GetSerilizedWithoutObject("No Trip found to delete", false);
        }

        public object GetTripByUserIdAndStatusId(long Id,int statusId,int pageNo,int pageSize)
        {
            SqlParameter StatusId = new SqlParameter("StatusId", SqlDbType.Int) { Value = statusId };
            SqlParameter UserId = new SqlParameter("UserId", SqlDbType.Int) { Value = Id };
            SqlParameter PageNumber = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPage = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            // Returns one page of the user's trips with the given status. The user id is also the
            // logged-in id, so the favourite flags refer to the owner.
            List<TripBasicInfo> tripBasicInfo = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_OperatorTripWithDetails_BY_StatusId @StatusId,@UserId,@PageNumber,@RowOfPage", StatusId, UserId,
                PageNumber, RowOfPage);
            if (tripBasicInfo.Count > 0)
            {
                var tripModels = new List<TripModel>();
                foreach (var trip in tripBasicInfo)
                {
                    tripModels.Add(getGenaricTrip(trip, false, 4, Id));
                }
                return ObjectSerilization.GetSerilizedObject("Trips Found", true, tripModels, tripBasicInfo[0].PageSize, tripBasicInfo[0].PageNo, tripBasicInfo[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip Found", false);
            }
        }

        public object GetTripByIdForShare(long Id)
        {
            var result = db.Trips.Find(Id);
            if (result != null)
            {
                // The shared image is the first TripImages row, not the trip's FeaturesImage
                // column. No ordering is applied, so the database decides which row comes first. A
                // trip without images gets an empty string.
                var firstImage = db.TripImages.Where(x => x.TripId == result.Id).FirstOrDefault();
                var trip = new
                {
                    Id = result.Id,
                    Title = result.Title,
                    Details = result.Details,
                    FeaturesImage = firstImage != null ? firstImage.ImageUrl : ""
                };
                return ObjectSerilization.GetSerilizedObject("Trip Info Found", true, trip);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No Trip Info Found", false);
        }
    }
}
