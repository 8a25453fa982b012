using Buisness.Core.DbContext;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BuisnessCore.Tests
{
    /// <summary>Users, rows and readers shared by the booking, promo, boost, package, operator and comment tests.</summary>
    public abstract class OtherTest : ServiceTest
    {
        protected readonly User olga, otto, anna, ben;
        /// <summary>
        /// Both places are created on the first Trip call and reused after that, so every trip of
        /// one test shares the same Oslo-to-Bodo route.
        /// </summary>
        private VisitPlace from, to;

        protected OtherTest()
        {
            olga = TestData.User(TestData.Operator, "Olga Operator", "fcm-" + Guid.NewGuid().ToString("N"));
            otto = TestData.User(TestData.Operator, "Otto Operator");
            anna = TestData.User(TestData.Traveller, "Anna Traveller");
            ben = TestData.User(TestData.Traveller, "Ben Traveller");
        }

        /// <summary>
        /// Trips belong to olga unless a different operator is passed as by.
        /// </summary>
        protected Trip Trip(string title, double amount, int start = 10, int status = 3, Action<Trip> setup = null, User by = null) =>
            TestData.Trip((by ?? olga).Id, from = from ?? TestData.Place("Oslo"), to = to ?? TestData.Place("Bodo"), title, amount, start, status, setup);

        protected static T Add<T>(T row) where T : class
        {
            using (var db = new SelriRixEntities()) { db.Set<T>().Add(row); db.SaveChanges(); return row; }
        }

        protected static string Rows<T>(Func<T, object> f) where T : class
        {
            // A new context with AsNoTracking reads the rows as the services saved them through
            // their own contexts, in the order the database returns them.
            using (var db = new SelriRixEntities()) return J(db.Set<T>().AsNoTracking().ToList().Select(f));
        }

        protected static string J<T>(IEnumerable<T> values) => string.Join(",", values);

        protected static string Show<T>(object result, Func<T, object> f) => J(Get<List<T>>(result, "Data").Select(f));

        /// <summary>
        /// Reads size, page and page count in that order; for example, page 1 of size 2 over three
        /// rows gives "2,1,2".
        /// </summary>
        protected static string Paging(object result) => J(new[] { "PageSize", "PageNo", "TotalPage" }.Select(x => Get<int?>(result, x)));

        protected static void Each(bool isSuccess, string message, params object[] results) => Array.ForEach(results, r => AssertResult(r, isSuccess, message));
    }
}
