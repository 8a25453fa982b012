/*
 * Handles the booking side of trips: travelers file complaints, book and cancel trips and list
 * their bookings, while operators list their current and past trips with each trip's bookings and
 * set a booking's payment status. Writes go through the shared entity context field, while list
 * reads run stored procedures through SpRepository with paging parameters and take the paging
 * totals from the first returned row. Booking works out a price from the trip amount, the trip
 * discount and an optional promo, saves the row, then sends a push, writes a notification history
 * entry and sends emails. Public methods answer with a serialized message and a success flag;
 * AddComplaint and BookTrip also turn exceptions into such a failure message.
 */
using Buisness.Core.DbContext;
using Constant;
using DataEntites.GeneraicRepositroy;
using DataEntites.Model.Promo;
using DataEntites.Model.Trip;
using DataEntites.Model.Trip.TripPrice;
using DataEntites.Model.TripBooking;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using SelriRix.Notification.Services;
using Utilties.Genral;

namespace Buisness.Core.TripBooking
{
    /// <summary>
    /// Implements ITripBooking with one entity context per instance, so entities loaded in one call
    /// stay tracked by that context for later calls on the same instance.
    /// </summary>
    public class TripBookingService : ITripBooking
    {
        /// <summary>
        /// Shared by every method here, including NotificationLog, which BookTrip runs on a worker
        /// task; each SaveChanges persists every pending change tracked in this context at that
        /// moment.
        /// </summary>
        SelriRixEntities db = new SelriRixEntities();
        /// <summary>
        /// A subject or details that is null, empty or whitespace only fails the check, since Trim
        /// runs before IsNullOrEmpty. Any exception, including a database failure on save, becomes
        /// a failure message carrying ex.Message.
        /// </summary>
        public object AddComplaint(Complaint complaint)
        {
            try
            {

                if (complaint.Subject == null || string.IsNullOrEmpty(complaint.Subject.Trim()))

                {
                    return  ObjectSerilization.GetSerilizedWithoutObject("Complaint Subject is required", false);
                }
                if (complaint.ComplaintDetails == null || string.IsNullOrEmpty(complaint.ComplaintDetails.Trim()))
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Complaint Details is required", false);
                }

                // The server sets the lifecycle flags and both timestamps, whatever the caller
                // sent, and records the complainant's UId as the modifier.
                complaint.IsActive = true;
                complaint.IsResolved = false;
                complaint.ModifyDate = DateTime.Now;
                complaint.ModifyById = complaint.UId;
                complaint.IsDeleted = false;
                complaint.CreatedDate = DateTime.Now;
                db.Complaints.Add(complaint);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Complaint Added", true);
            }catch(Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        /// <summary>
        /// The checks run in order: an existing booking by the same user for the same trip, the
        /// no-more-booking flag, a start date of today or earlier, then whether the trip exists.
        /// The first check that fails returns a failure message and nothing is saved. A booking
        /// whose IsCanclled is true no longer blocks, which is how rebooking after CanclledTrip
        /// works.
        /// </summary>
        public object BookTrip(DataEntites.Model.TripBooking.TripBooking tripBooking, string usersToken)
        {
            try
            {
                // This is the entity that gets saved; only the fields copied below are taken from
                // the incoming model.
                DbContext.TripBooking tripBookingOBJ = new DbContext.TripBooking();
               
                double totalPrice;
                var existingBooking = db.TripBookings.FirstOrDefault(x => x.TId == tripBooking.TId && x.UId == tripBooking.UId && x.IsCanclled != true);
                if(existingBooking != null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("You have already Booked this Trip! To Rebook please cancel your booking of Trip from Booking Page and re-book this trip again", false);

                }
                // For an unknown trip the null-conditional yields null, and null == true is false,
                // so this check and the next one pass and the null check below reports Trip not
                // found.
                if (db.Trips.Find(tripBooking.TId)?.NO_MORE_BOOKING == true)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("This tirp no more avaible for booking , Please select other one", false);
                }
                // Only the dates are compared, so a trip starting today is already closed to
                // booking and one starting tomorrow is still open.
                if ( db.Trips.Find(tripBooking.TId)?.StartDateTime.Date <= DateTime.Now.Date)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("This tirp cannot accept more booking ", false);
                }
                var trip = db.Trips.Find(tripBooking.TId);
                if (trip == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Trip not found", false);
                }
                // first calculate a amount (total persons * trip amount)
                totalPrice = (tripBooking.NoPersons) * trip.Amount;
                // check if discount is available then calculate a discounted price
               
                if (trip.DiscountPercentage > 0 && trip.DiscountPercentage != null)
                {
                    // The trip discount applies to the persons-times-amount total, e.g. 3 persons
                    // at 100 with 10 percent gives 300 - 30 = 270.
                    totalPrice -= totalPrice * (double) (trip.DiscountPercentage) / 100;
                }
               
                // check if promo is available then calculate a promo discounted price
                if(tripBooking.Is_Promo == true)
                {
                    SqlParameter promoCode = new SqlParameter("PromoCode", SqlDbType.VarChar);
                    SqlParameter tripId = new SqlParameter("TripId", SqlDbType.VarChar);
                    promoCode.Value = tripBooking.PromoCode;
                    tripId.Value = tripBooking.TId;

                    // A null result means the code is not valid for this trip; the whole booking
                    // is then refused rather than booked at the price without the promo.
                    var promoModel = SpRepository<PromoModel>.GetSingleObjectWithStoreProcedure("exec Get_Trip_Promo_Verification_On_Booking @PromoCode,@TripId", promoCode, tripId);
                    if(promoModel == null)
                    {
                        return ObjectSerilization.GetSerilizedWithoutObject("Promo code no valid please try an other", false);
                    }
                    // Only set when the promo was verified; otherwise the flag keeps the entity's
                    // default.
                    tripBookingOBJ.Is_PromoApplyed = true;
              
                    var promoOffPercentage = promoModel.DiscountPercentage;
                    // The promo percentage is taken from the undiscounted total, so both cuts add
                    // up: with 3 x 100, a 10 percent trip discount and a 20 percent promo give 300
                    // - 30 - 60 = 210.
                    var promoDiscountOff = (tripBooking.NoPersons * trip.Amount) * promoOffPercentage / 100;
                    totalPrice -= promoDiscountOff;
                }

                // add trip details to data base

                tripBookingOBJ.TotalPrice = totalPrice;
                tripBookingOBJ.UId = tripBooking.UId;
                tripBookingOBJ.NoPersons = tripBooking.NoPersons;
                tripBookingOBJ.TId = tripBooking.TId;
                tripBookingOBJ.ModifyDate = System.DateTime.Now;
                tripBookingOBJ.CreatedDate = DateTime.Now;
                tripBookingOBJ.ModifyById = tripBooking.ModifyById;
                tripBookingOBJ.IsActive = true;
                tripBookingOBJ.IsDeleted = false;
                // Every new booking starts UnPaid; in this class only UpdateBookingStatus changes
                // it later.
                tripBookingOBJ.PaymentStatus = PaymentStatus.UnPaid.ToString();
                tripBookingOBJ.Name = tripBooking.Name;
                tripBookingOBJ.PhoneNumber = tripBooking.PhoneNumber;
                tripBookingOBJ.Email = tripBooking.Email;
                tripBookingOBJ.EmergencyContact = tripBooking.EmergencyContact;
                tripBookingOBJ.IsBookForMySelf = tripBooking.IsBookForMySelf;
                tripBookingOBJ.Childrens = tripBooking.Childrens;
                tripBookingOBJ.SelectedCancelOption = tripBooking.SelectedCancelOption;


                // After SaveChanges the generated Id of tripBookingOBJ is available, and the
                // emails and the returned bId read it, so the save must come before them.
                db.TripBookings.Add(tripBookingOBJ);
                db.SaveChanges();
                // Loaded again after the save: tripDetails.User is the trip's owner, who gets the
                // push and the operator email, while user is the traveler who booked.
                DbContext.Trip tripDetails = db.Trips.Find(tripBookingOBJ.TId);
                DbContext.User user = db.Users.Find(tripBookingOBJ.UId);
                NotificationTrayTbl notificationTrayTbl = db.NotificationTrayTbls.FirstOrDefault(x => x.Title == "BookTripNotification");
                
                // The steps run in sequence, so an exception in one skips everything after it; a
                // failed push, for example, means no history row and no emails.
                try
                {
                    // send Push Notification
                    if(tripDetails.User.FirebaseToken != null)
                    {
                        NotificationSender.SendNotification(tripDetails.User.FirebaseToken, "You have new Booking of Trip " + tripDetails.Title, "Trip Booking");
                    }
                    // NotificationLog runs on a thread-pool task, and Wait blocks until its save
                    // finishes; a failure there arrives as an AggregateException and is swallowed
                    // by the catch below.
                    Task _task  = Task.Run(() => NotificationLog(tripDetails.User.Id, "Trip Booking", ("You have new Booking of Trip " + tripDetails.Title)));
                    _task.Wait();

                    // send email to traveler
                    if (user.Email != null)
                    {
                        // The traveler's HTML comes from SendBookedEmailHtml, with the booking Id
                        // as the reference and the duration rendered as "N days".
                        string HtmlBody = SendBookedEmailHtml(user.FullName,tripDetails.User.FullName, tripDetails.Title, tripBookingOBJ.Id.ToString(), "Conformed", tripDetails.StartDateTime.ToLongDateString(), tripDetails.Duration + " days", DateTime.Now.ToLongDateString());
                        EmailSender.SendEmail(user.Email, "Trip Booking Conformation", HtmlBody);
                    }

                    // send Email to Operator
                    if (tripDetails.User.Email != null)
                    {

                        // This only mirrors the stored status; a booking made by this method is
                        // always UnPaid at this point, so the operator email reports UnPaid.
                        string paymentStatus = PaymentStatus.Paid.ToString();
                        if (tripBookingOBJ.PaymentStatus == PaymentStatus.Paid.ToString())
                        {
                            paymentStatus = PaymentStatus.Paid.ToString();
                        }
                        else
                        {
                            paymentStatus = PaymentStatus.UnPaid.ToString();
                        }
                        // The email shows the trip's list amount and discount next to the computed
                        // total, so the operator can see how the price was reached.
                        string HtmlBody = Utilties.Genral.EmailTemplates.BookingEmailToOpt(tripDetails.User.FullName, tripDetails.Title, tripBookingOBJ.Id.ToString(),user.FullName, user.PhoneNumber, tripDetails.StartDateTime.ToShortDateString(), tripDetails.EndDateTime.ToShortDateString(), tripDetails.Amount.ToString(), tripDetails.DiscountPercentage.ToString(),  tripBookingOBJ.TotalPrice.ToString(),tripBookingOBJ.NoPersons.ToString(), tripBookingOBJ.Is_PromoApplyed.ToString(), tripBookingOBJ.CreatedDate.ToShortDateString(), paymentStatus);
                        EmailSender.SendEmail(tripDetails.User.Email, "New Trip Booking", HtmlBody);
                    }
                }
                catch (Exception)
                {
                    // The booking is saved: a push, log or mail that fails does not undo it
                }
                
                // create a booking id Anonymous type
                var bookingId = new
                {
                    bId = tripBookingOBJ.Id
                };
                
             
                // The success payload carries the new booking Id as bId, so the client can refer
                // to the booking.
                return ObjectSerilization.GetSerilizedObject("Thank you for booking. Your trip has been booked.", true, bookingId);
            }
            catch (Exception ex)
            {
                // Reached for failures before or during the save, such as a database error; the
                // message is passed through unchanged.
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        /// <summary>
        /// Pages a traveler's bookings through Get_Travlers_Booked_Trip; every row carries the
        /// paging values, so they are read from the first row. An empty page still counts as a
        /// success and returns an empty list with no paging values.
        /// </summary>
        public object GetScheduledTripsByUserId(long Id, int pageNo, int pageSize)
        {
            List<TravBookings> tripBookings = new List<TravBookings>();
            System.Data.SqlClient.SqlParameter trevlerId = new System.Data.SqlClient.SqlParameter("TrevlerId", SqlDbType.BigInt);
            System.Data.SqlClient.SqlParameter PageNo = new System.Data.SqlClient.SqlParameter("PageNumber", SqlDbType.Int);
            System.Data.SqlClient.SqlParameter rowOfpage = new System.Data.SqlClient.SqlParameter("RowOfPage", SqlDbType.Int);
            trevlerId.Value = Id;
            PageNo.Value = pageNo;
            rowOfpage.Value = pageSize;
            List<TravBookings> tripBooking = SpRepository<TravBookings>.GetListWithStoreProcedure("exec Get_Travlers_Booked_Trip @TrevlerId,@PageNumber,@RowOfPage", trevlerId, PageNo, rowOfpage);
            if (tripBooking.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Booked Trip Found", true, tripBooking, tripBooking[0].PageSize,tripBooking[0].PageNo,tripBooking[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedObject("No Trip Found", true, tripBookings);
            }
        }

        /// <summary>
        /// Builds the traveler's confirmation HTML by string interpolation, putting each argument
        /// into the markup as given.
        /// </summary>
        public string SendBookedEmailHtml(string travllerName,string operatorName,string tripTitle,string bookingId,string status,string startDate,string durations,string bookedDate)
        {
            var htmlToEmail = $@"<h4> Dear {travllerName}  ,</h4><p> Thank you for booking with SelriRix and your trip has been confirmed by ({operatorName}).</p><p>Change or Cancel the booking subjected to Tour Operator policy please contact Tour Operator for details. </p><p>As per <span style='color:blue'>Trip</span><span style='color:orange'>Rallario</span> policy you are obliged to inform or notify Tour Operator in any kind of changes to Booked Trip</p><div align='center'><h2>Booking Reference #</h2><h1>{bookingId}</h1></div><div><h2>Booking Details</h2><ol><li>Tour Operator:{operatorName}</li><li>Trip Name:{tripTitle}</li><li>Status: Conformed</li><li>Start Date:{startDate}</li><li>Durations:{durations}</li><li>Booked Date:{bookedDate}</li></ol></div><div><b>Disclaimer:</b> <span style='color:blue'>Trip</span><span style='color:orange'>Rallario</span>, does not handles or responsible for financial losses of either party, SelriRix is facility provider to query trips and operators.Our contact channels are open for disputes and complains.</div><br><br><div align='center'>
                                © <span style='color:blue'>Trip</span><span style='color:orange'>Rallario</span>, 2020. All rights reserved.
                                SelriRix.example | Sample City, Sampleland
                                </div>";
           
            return htmlToEmail;
        }

        /// <summary>
        /// Both ids must be positive, and the booking is found only when BId belongs to user Id; a
        /// BId owned by another user gets "Current Booking is not available". The row is kept and
        /// flagged IsCanclled, which lets BookTrip accept a new booking for the same trip.
        /// </summary>
        public object CanclledTrip(long Id, long BId)
        {
           
            if (Id > 0 && BId>0)
            {
                var result = db.TripBookings.FirstOrDefault(x => x.Id == BId && x.UId == Id);
                if (result != null)
                {
                    result.IsCanclled = true;
                    result.ModifyById = Id;
                    result.ModifyDate = System.DateTime.Now;
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("Trip has been canclled", true);

                }
                else
                    return ObjectSerilization.GetSerilizedWithoutObject("Current Booking is not available", false);

            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("Id requried", false);
        }

        /// <summary>
        /// Adds one history row for the user and saves it through the shared context; because
        /// SaveChangesAsync saves every pending change, other modified entities tracked in db at
        /// that moment would be persisted too.
        /// </summary>
        public async Task NotificationLog(long Uid,string Title,string Body)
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
        /// Lists the operator's current trips through Get_Trip_By_User_Id and fills each one
        /// through getBookingOfThisTrip, so N trips cost N more procedure calls. An empty page
        /// counts as a success with an empty list.
        /// </summary>
        public object GetOperatorScheduleBookingTrips(long Id, int pageNo, int pageSize)
        {
            List<Get_Travlers_Booked_Trip_Result> tripBookings = new List<Get_Travlers_Booked_Trip_Result>();
            System.Data.SqlClient.SqlParameter userId = new System.Data.SqlClient.SqlParameter("UserId", SqlDbType.Int);
            System.Data.SqlClient.SqlParameter PageNo = new System.Data.SqlClient.SqlParameter("PageNumber", SqlDbType.Int);
            System.Data.SqlClient.SqlParameter rowOfpage = new System.Data.SqlClient.SqlParameter("RowOfPage", SqlDbType.Int);
            userId.Value = Id;
            PageNo.Value = pageNo;
            rowOfpage.Value = pageSize;
            List<TripBasicInfo> trips = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec Get_Trip_By_User_Id @UserId,@PageNumber,@RowOfPage", userId, PageNo, rowOfpage);
            if (trips.Count > 0)
            {
                List<TripModel> tripModels = new List<TripModel>() { };
                foreach (TripBasicInfo trip in trips)
                {
                    // get a booking history of this trip to display within Operator bookings
                    tripModels.Add(getBookingOfThisTrip(trip));
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, tripModels, trips[0].PageSize, trips[0].PageNo, trips[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedObject("No Trip Found", true, tripBookings);
            }
        }
        /// <summary>
        /// Same shape as GetOperatorScheduleBookingTrips but reads from GetOperatorOldTrips, so a
        /// change to how results are mapped usually belongs in both methods.
        /// </summary>
        public object GetOperatorOldBookingTrips(long Id, int pageNo, int pageSize)
        {
            List<Get_Travlers_Booked_Trip_Result> tripBookings = new List<Get_Travlers_Booked_Trip_Result>();
            System.Data.SqlClient.SqlParameter userId = new System.Data.SqlClient.SqlParameter("UserId", SqlDbType.Int);
            System.Data.SqlClient.SqlParameter PageNo = new System.Data.SqlClient.SqlParameter("PageNumber", SqlDbType.Int);
            System.Data.SqlClient.SqlParameter rowOfpage = new System.Data.SqlClient.SqlParameter("RowOfPage", SqlDbType.Int);
            userId.Value = Id;
            PageNo.Value = pageNo;
            rowOfpage.Value = pageSize;
            List<TripBasicInfo> trips = SpRepository<TripBasicInfo>.GetListWithStoreProcedure("exec GetOperatorOldTrips @UserId,@PageNumber,@RowOfPage", userId, PageNo, rowOfpage);
            if (trips.Count > 0)
            {
                List<TripModel> tripModels = new List<TripModel>() { };
                foreach (TripBasicInfo trip in trips)
                {
                    // get a booking history of this trip to display within Operator bookings
                    tripModels.Add(getBookingOfThisTrip(trip));
                }
                return ObjectSerilization.GetSerilizedObject("Trip Found", true, tripModels, trips[0].PageSize, trips[0].PageNo, trips[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedObject("No Trip Found", true, tripBookings);
            }
        }

        /// <summary>
        /// The status is stored as given and saved before the traveler is loaded and emailed. If
        /// the lookup or the send throws, the new status is already saved and the exception reaches
        /// the caller, since nothing here catches it.
        /// </summary>
        public object UpdateBookingStatus(OperatorBookings req)
        {
            var bookingOBJ = db.TripBookings.Find(req.Id);
            if (bookingOBJ != null)
            {
                bookingOBJ.PaymentStatus = req.PaymentStatus;
                db.SaveChanges();

                var userOBJ = db.Users.Find(bookingOBJ.UId);
                var htmlBody = EmailTemplates.PaymentStatusToTrav(userOBJ.FullName, bookingOBJ.Id.ToString(), bookingOBJ.PaymentStatus);
                // this status email will be send to the traveler
                EmailSender.SendEmail(userOBJ.Email, "Trip Booking Payment Confirmation.", htmlBody);


                return ObjectSerilization.GetSerilizedWithoutObject("Payment status updated sucessfully", true);

            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Order not found", false);
            }
        }

        /// <summary>
        /// A null input returns an empty TripModel. Otherwise the method copies the status, the
        /// boost flag and the prices, then attaches the trip's bookings.
        /// </summary>
        private TripModel getBookingOfThisTrip(TripBasicInfo tripBasicInfo)
        {
            TripModel tripModel = new TripModel();
            if (tripBasicInfo != null)
            {
                tripModel.TripBasicInfo = tripBasicInfo;

                SqlParameter operatorId = new System.Data.SqlClient.SqlParameter("OperatorId", SqlDbType.BigInt);
                SqlParameter operatorI = new System.Data.SqlClient.SqlParameter("OperatorId", SqlDbType.BigInt);
                SqlParameter tripId = new System.Data.SqlClient.SqlParameter("TripId", SqlDbType.BigInt);
                operatorId.Value = tripBasicInfo.UId;
                operatorI.Value = tripBasicInfo.UId;
                tripId.Value = tripBasicInfo.Id;

              tripModel.TripStatus = tripBasicInfo.TripStatus;
                tripModel.IsBoost = tripBasicInfo.IsBoost;
                if(tripBasicInfo.DiscountPercentage != null && tripBasicInfo.DiscountPercentage > 0)
                {
                    tripModel.tripPrices.ActualAmount = tripBasicInfo.Amount;
                    // This is the price after the trip discount, e.g. 200 at 25 percent gives 200
                    // x 75 / 100 = 150; without a positive discount the else branch sets it equal
                    // to Amount.
                    tripModel.tripPrices.CurrentAmount = tripBasicInfo.Amount * (double)(100 - tripBasicInfo.DiscountPercentage) / 100;
                    tripModel.tripPrices.DiscountPercentage = (double) (tripBasicInfo.DiscountPercentage);
                    tripModel.tripPrices.HavePromo = tripBasicInfo.Is_Promo;
                    tripModel.tripPrices.PromoCode = tripBasicInfo.PromoCode;
                    tripModel.tripPrices.trip_id = (long)tripBasicInfo.Id;
                    tripModel.tripPrices.user_id = tripBasicInfo.UId;
                    tripModel.tripPrices.PromoCode =tripBasicInfo.PromoCode;


                }
                else
                {
                    tripModel.tripPrices.ActualAmount = tripBasicInfo.Amount;
                    tripModel.tripPrices.CurrentAmount = tripBasicInfo.Amount;
                    tripModel.tripPrices.DiscountPercentage = 0;
                    tripModel.tripPrices.PromoCode = tripBasicInfo.PromoCode;
                    tripModel.tripPrices.HavePromo = tripBasicInfo.Is_Promo;
                    tripModel.tripPrices.trip_id = (long)tripBasicInfo.Id;
                    tripModel.tripPrices.user_id = tripBasicInfo.UId;
                    tripModel.tripPrices.PromoCode = tripBasicInfo.PromoCode;
                }
               SqlParameter offerId = new System.Data.SqlClient.SqlParameter("TripId", SqlDbType.Int);
                offerId.Value = tripBasicInfo.Id;
                // The bookings for this trip come from a separate procedure call made once per
                // trip in the list.
                List<OperatorBookings> tripBookings = SpRepository<OperatorBookings>.GetListWithStoreProcedure("exec GetTripBookingsByTripID @TripId", offerId);
                tripModel.Bookings = tripBookings;
            }
            
            return tripModel;
        }

    }
}
