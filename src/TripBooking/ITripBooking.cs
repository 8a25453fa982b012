/*
 * Contract for trip bookings: booking with the user's token, cancelling, complaints, scheduled and
 * old booking lists, status updates, notification logging and booking e-mail HTML.
 */
using Buisness.Core.DbContext;
using DataEntites.Model.TripBooking;
using System.Threading.Tasks;

namespace Buisness.Core.TripBooking
{
    public interface ITripBooking
    {
        object AddComplaint(Complaint complaint);
        /// <summary>
        /// Takes the DataEntites booking model, named in full because the imported DbContext
        /// namespace also has a TripBooking entity.
        /// </summary>
        object BookTrip(DataEntites.Model.TripBooking.TripBooking tripBooking, string usersToken);
        object GetScheduledTripsByUserId(long Id, int pageNo, int pageSize);
        string SendBookedEmailHtml(string travllerName, string operatorName, string tripTitle, string bookingId, string status, string startDate, string durations, string bookedDate);
        object CanclledTrip(long Id, long BId);
        Task NotificationLog(long Uid, string Title, string Body);
        object GetOperatorScheduleBookingTrips(long Id, int pageNo, int pageSize);
        object GetOperatorOldBookingTrips(long Id, int pageNo, int pageSize);
        object UpdateBookingStatus(OperatorBookings req);
    }
}
