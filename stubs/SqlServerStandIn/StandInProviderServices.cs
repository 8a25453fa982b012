// Stand-in for SQL Server, used only by the tests and the example (SQL Server cannot run here).
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Reflection;
using System.Data.SQLite.EF6;

namespace SqlServerStandIn
{
    /// <summary>
    /// EF6 provider of the stand-in: the manifest and the SQL come from System.Data.SQLite.EF6's managed generator
    /// (its native part is never loaded); the commands it hands EF are stand-in commands.
    /// </summary>
    public sealed class StandInProviderServices : DbProviderServices
    {
        public static readonly StandInProviderServices Instance = new StandInProviderServices();

        /// <summary>The manifest token: ISO-8601 text dates.</summary>
        public const string ManifestToken = "ISO8601";

        static readonly DbProviderServices Sqlite =
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        // SQLiteProviderServices.CreateCommand(manifest, tree) builds the prototype command: SQL text and SQLiteParameters.
        static readonly MethodInfo CreateSqliteCommand = Sqlite.GetType().GetMethod("CreateCommand",
            BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(DbProviderManifest), typeof(DbCommandTree) }, null);

        protected override string GetDbProviderManifestToken(DbConnection connection) => ManifestToken;

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => Sqlite.GetProviderManifest(ManifestToken);

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            using (var prototype = (DbCommand)CreateSqliteCommand.Invoke(Sqlite, new object[] { providerManifest, commandTree }))
            {
                var command = new StandInCommand { CommandText = prototype.CommandText, CommandType = prototype.CommandType };
                foreach (DbParameter p in prototype.Parameters) command.Parameters.Add(p);
                return CreateCommandDefinition(command);
            }
        }
    }
}
