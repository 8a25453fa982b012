using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        protected ServiceTest()
        {
            string dataDirectory = Path.Combine(Path.GetTempPath(), "buisness-core-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDirectory);
            AppDomain.CurrentDomain.SetData("DataDirectory", dataDirectory);
            Directory.CreateDirectory(MailFolder);
        }

        /// <summary>The pickup folder of the test configuration's SMTP settings.</summary>
        protected const string MailFolder = "/tmp/buisness-core-tests/mail";

        /// <summary>The text of each mail sent to this address, oldest first.</summary>
        protected static List<string> MailsTo(string address)
        {
            return new DirectoryInfo(MailFolder).GetFiles("*.eml").OrderBy(f => f.LastWriteTimeUtc)
                .Select(f => File.ReadAllText(f.FullName))
                .Where(text => text.Contains("To: " + address))
                .ToList();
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
