/*
 * Builds an anonymous object with the device token and a title and body notification, serializes
 * it to JSON and posts it. It returns the raw response text.
 */
using System.Configuration;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace SelriRix.Notification.Services
{
    /// <summary>
    /// Sends a push notification to one device through the FCM send endpoint named in appSettings
    /// (FcmSendUrl, FcmServerKey).
    /// </summary>
    public static class NotificationSender
    {
        public static string SendNotification(string firebaseToken, string body, string title)
        {
            var request = new
            {
                to = firebaseToken,
                notification = new { title = title, body = body }
            };
            using (var client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Headers[HttpRequestHeader.Authorization] = "key=" + ConfigurationManager.AppSettings["FcmServerKey"];
                // UploadString sends a POST and throws WebException on an error status, so callers
                // see failures as exceptions rather than as a returned string.
                return client.UploadString(ConfigurationManager.AppSettings["FcmSendUrl"], new JavaScriptSerializer().Serialize(request));
            }
        }
    }
}
