/*
 * Moves trips through their status lifecycle and sends push notifications about upcoming trips,
 * all through one database context held per instance. UpdateStatus scans active trip statuses and
 * asks the trip service to change those that start today or have already ended. For each completed
 * trip it loads a report through a stored procedure and emails it as HTML. The two notification
 * methods get their recipients or counts from stored procedures and push a message to each
 * Firebase token. Each message is then recorded through NotificationLog, and the method waits for
 * that save before moving to the next recipient.
 */
using Buisness.Core.DbContext;
using Buisness.Core.Trip;
using DataEntites.GeneraicRepositroy;
using DataEntites.Model.AutoTask;
using DataEntites.Model.Trip;
using DataEntites.Model.Trip.EmailModal;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using SelriRix.Notification.Services;
using Utilties.Genral;

namespace Buisness.Core.AutoTask
{
    public class AutoTaskService : IAutoTask
    {
        #region declaration
        /// <summary>
        /// Shared by every method here, so NotificationLog adds its history rows to the same
        /// context the query methods read from.
        /// </summary>
        SelriRixEntities db = new SelriRixEntities();
        TripService TripService = new TripService();
        #endregion
        public object UpdateStatus()
        {
            // Rows whose status is 5, 4 or 1 are skipped; 1 is the completed status set below, so
            // a finished trip is not reprocessed or emailed again on later runs.
            var currentStatuses = db.TripCurrentStatus.Where(x => x.IsAcive == true && x.TripStatusId != 5 && x.TripStatusId != 4 && x.TripStatusId != 1).ToList();
            if (currentStatuses.Any())
            {
                foreach (var currentStatus in currentStatuses)
                {
                    if (currentStatus.Trip.IsActive == true)
                    {
                        // Checked before the end date, so a trip whose start date is today gets
                        // status 2 in this run even if its end date has also passed.
                        if (currentStatus.Trip.StartDateTime.Date == DateTime.Now.Date)
                        {
                            TripStatus tripStatus = new TripStatus();
                            tripStatus.StatusId = 2;
                            tripStatus.TripId = currentStatus.TripId;
                            TripService.UpdateTripStatus(currentStatus.Trip.UId, tripStatus, "Auto");
                        }
                        else if (currentStatus.Trip.EndDateTime.Date < DateTime.Now.Date)
                        {
                            //update status to complete
                            TripStatus tripStatus = new TripStatus();
                            tripStatus.StatusId = 1;
                            tripStatus.TripId = currentStatus.TripId;
                            TripService.UpdateTripStatus(currentStatus.Trip.UId, tripStatus, "Auto");
                            //get compete trip detaili
                            SqlParameter tripId = new SqlParameter("TripId", System.Data.SqlDbType.Int) { Value = tripStatus.TripId };
                            // The report comes from the stored procedure keyed on the trip id;
                            // when it returns no row the status change stands but no email is
                            // sent.
                            CompleteTripModal completeTripModal = SpRepository<CompleteTripModal>.GetSingleObjectWithStoreProcedure("exec Get_Complete_Trip_Report @TripId", tripId);
                            if (completeTripModal != null)
                            {
                                //make thml 
                                var html = EmailTemplates.CompleteTripEmailString(completeTripModal);
                                //apply and send email
                                EmailSender.SendEmail("trip.reports@mail.example", "Complete trip Details", html);
                            }
                        }
                    }
                }
                // Reported whenever any candidate status was found, even if none of them matched
                // the start or end date tests.
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Updated", true);
            }
            else return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("No Trip Updated", true);
        }

        public void SendWeeklyTripsNotifications()
        {
            // Only the number of rows is used: if the procedure returns 3 rows, every recipient is
            // told "There is 3 upcoming trips waiting you."
            List<WeeklyTrips> totalTripCount = SpRepository<WeeklyTrips>.GetListWithStoreProcedure("exec Get_Weekly_Trips_Count");
            if (totalTripCount.Any())
            {
                var users = db.Users.Where(x => x.RoleId == 4 && x.FirebaseToken != null).ToList();
                if (users.Any())
                {
                    foreach (var item in users)
                    {
                        // Also excludes empty tokens, which the query's null filter lets through.
                        if (item.FirebaseToken != null && !string.IsNullOrEmpty(item.FirebaseToken))
                        {
                            try
                            {
                                NotificationSender.SendNotification(item.FirebaseToken, "There is " + totalTripCount.Count.ToString() + " upcoming trips waiting you.", "Upcoming Trips");
                                Task n = Task.Run(() => NotificationLog(item.Id, "Upcoming Trips", "There is " + totalTripCount.Count.ToString() + " upcoming trips waiting you."));
                                // Waiting here keeps the log saves one at a time on the shared
                                // context; an exception from sending or logging is rethrown and
                                // ends the loop for the remaining users.
                                n.Wait();
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                }
            }
        }

        public void SendTwoDayBeforNotfication()
        {
            // Each row carries its own user id, token and trip title, so a user gets one
            // notification per row returned.
            List<TwoDayBeforToStartTrips> totalTripCount = SpRepository<TwoDayBeforToStartTrips>.GetListWithStoreProcedure("exec Get_Two_Day_Befor_Trips_Count");
            if (totalTripCount.Any())
            {
                foreach (var item in totalTripCount)
                {
                    if (item.FirebaseToken != null && !string.IsNullOrEmpty(item.FirebaseToken))
                    {
                        NotificationSender.SendNotification(item.FirebaseToken, "Two days left to start trip " + item.Title, "Be ready to go");
                        Task n = Task.Run(() => NotificationLog(item.UserId, "Be ready to go", "Two days left to start trip " + item.Title));
                        n.Wait();
                    }
                }
            }
        }
        /// <summary>
        /// Timestamps with local time and saves immediately, so each call commits its own row.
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
    }
}
