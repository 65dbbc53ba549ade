// Stand-in that adapts System.Data.SQLite to Mono's EF4: the provider factory for invariant System.Data.SQLite; its type initializer installs the fixes.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Reflection;

namespace SQLiteEF4
{
    public sealed class SQLiteEF4Factory : DbProviderFactory, IServiceProvider
    {
        public static readonly SQLiteEF4Factory Instance = new SQLiteEF4Factory();

        static SQLiteEF4Factory()
        {
            AppDomain.CurrentDomain.ResourceResolve += (s, e) => e.Name.StartsWith("System.Data.Resources.", StringComparison.Ordinal)
                ? Assembly.Load("EntityFramework, Version=6.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089") : null;
            Environment.SetEnvironmentVariable("TypeName_SQLiteProviderServices", typeof(SQLiteEF4Services).AssemblyQualifiedName);
            SQLiteFunction.RegisterFunction(typeof(CharIndexFunction));
            SQLiteConnection.Changed += (s, e) =>
            {
                var c = s as SQLiteConnection;
                if (c == null || e.EventType != SQLiteConnectionEventType.Opened) return;
                c.Flags |= SQLiteConnectionFlags.UseConnectionTypes;
                // System.Data.SQLite reads INTEGER columns as Int64 by default; with
                // UseConnectionTypes set, this mapping makes every connection opened after this
                // type initializer runs read them as Int32.
                c.AddTypeMapping("INTEGER", DbType.Int32, false);
            };
        }

        public override DbConnection CreateConnection() => SQLiteFactory.Instance.CreateConnection();
        public override DbCommand CreateCommand() => SQLiteFactory.Instance.CreateCommand();
        public override DbParameter CreateParameter() => SQLiteFactory.Instance.CreateParameter();
        public override DbCommandBuilder CreateCommandBuilder() => SQLiteFactory.Instance.CreateCommandBuilder();
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() => SQLiteFactory.Instance.CreateConnectionStringBuilder();
        public override DbDataAdapter CreateDataAdapter() => SQLiteFactory.Instance.CreateDataAdapter();
        object IServiceProvider.GetService(Type t) => t == typeof(DbProviderServices) ? SQLiteEF4Services.Instance : null;
    }
}
