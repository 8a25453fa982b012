// Stand-in for SQL Server, used only by the tests and the example (SQL Server cannot run here).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>ADO.NET factory of the stand-in; registered under the invariant name "SqlServerStandIn".</summary>
    public sealed class StandInProviderFactory : DbProviderFactory
    {
        public static readonly StandInProviderFactory Instance = new StandInProviderFactory();

        public override DbConnection CreateConnection() => new StandInConnection();
        public override DbCommand CreateCommand() => new StandInCommand();
        public override DbParameter CreateParameter() => new SqliteParameter();
    }
}
