using System.Configuration;
using System.Net.Configuration;
using System.Net.Mail;

namespace SelriRix.Notification.Services
{
    /// <summary>
    /// Sends HTML mail through the SMTP settings of the host's configuration
    /// (system.net/mailSettings).
    /// </summary>
    public static class EmailSender
    {
        public static void SendEmail(string to, string subject, string htmlBody)
        {
            var settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            using (var message = new MailMessage(settings.From, to, subject, htmlBody) { IsBodyHtml = true })
            using (var client = new SmtpClient())
            {
                // Mono's SmtpClient reads the host but not the delivery method from the settings.
                client.DeliveryMethod = settings.DeliveryMethod;
                client.PickupDirectoryLocation = settings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                client.Send(message);
            }
        }
    }
}
