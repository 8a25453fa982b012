/*
 * Contract for scheduled jobs: a status update and two kinds of trip notification.
 */
namespace Buisness.Core.AutoTask
{
    public interface IAutoTask
    {
        object UpdateStatus();
        void SendWeeklyTripsNotifications();
        void SendTwoDayBeforNotfication();
    }
}
