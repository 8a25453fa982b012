using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Text;
using OutsideServicesStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BuisnessCore.Tests
{
    /// <summary>
    /// Each test gets a fresh database: the stand-in creates it from Database/Schema.sql in a new
    /// data directory.
    /// </summary>
    public abstract class ServiceTest
    {
        /// <summary>The pickup folder of the test configuration's SMTP settings.</summary>
        protected static readonly string MailFolder =
            ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).SpecifiedPickupDirectory.PickupDirectoryLocation;

        /// <summary>The folder of this run's databases, mails and web application.</summary>
        public static readonly string RunFolder = Path.GetDirectoryName(MailFolder);

        /// <summary>
        /// The push and profile stand-in at the address the test configuration names; it keeps
        /// every push received during the run.
        /// </summary>
        protected static OutsideServicesServer Outside { get; private set; }

        protected ServiceTest()
        {
            if (Outside == null)
            {
                if (Directory.Exists(RunFolder)) Directory.Delete(RunFolder, true);
                Directory.CreateDirectory(MailFolder);
                Outside = new OutsideServicesServer(new Uri(ConfigurationManager.AppSettings["FcmSendUrl"]).GetLeftPart(UriPartial.Authority) + "/");
            }
            DataDirectory = Path.Combine(RunFolder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDirectory);
            AppDomain.CurrentDomain.SetData("DataDirectory", DataDirectory);
        }

        /// <summary>This test's database folder.</summary>
        protected string DataDirectory { get; }

        /// <summary>The text of each mail sent to this address (a base64 body decoded), oldest first.</summary>
        protected static List<string> MailsTo(string address)
        {
            return new DirectoryInfo(MailFolder).GetFiles("*.eml").OrderBy(f => f.LastWriteTimeUtc)
                .Select(f => File.ReadAllText(f.FullName))
                .Where(text => text.Contains("To: " + address))
                .Select(text => text.Contains("Content-Transfer-Encoding: base64")
                    ? text.Substring(0, text.IndexOf("\r\n\r\n") + 4) + Encoding.UTF8.GetString(Convert.FromBase64String(text.Substring(text.IndexOf("\r\n\r\n") + 4)))
                    : text)
                .ToList();
        }

        /// <summary>Runs a job while mail cannot be delivered: the pickup folder is away.</summary>
        protected static T WithoutMail<T>(Func<T> job)
        {
            Directory.Move(MailFolder, MailFolder + "-away");
            try { return job(); }
            finally { Directory.Move(MailFolder + "-away", MailFolder); }
        }

        /// <summary>A member of a service's result object (IsSuccess, Message, Data, ...).</summary>
        protected static T Get<T>(object result, string name)
        {
            return (T)result.GetType().GetProperty(name).GetValue(result);
        }

        protected static void AssertResult(object result, bool isSuccess, string message)
        {
            Assert.Equal(message, Get<string>(result, "Message"));
            Assert.Equal(isSuccess, Get<bool>(result, "IsSuccess"));
        }
    }
}
