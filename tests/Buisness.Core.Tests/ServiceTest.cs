using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Buisness.Core.Tests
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
