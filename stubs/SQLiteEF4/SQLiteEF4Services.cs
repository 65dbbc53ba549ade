// Stand-in that adapts System.Data.SQLite to Mono's EF4: provider services over System.Data.SQLite.Linq (own manifest factory, changes() read-back, declared result types).
using System;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace SQLiteEF4
{
    sealed class SQLiteEF4Services : DbProviderServices
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        static readonly Type Linq = Type.GetType("System.Data.SQLite.Linq.SQLiteProviderServices, System.Data.SQLite.Linq", true);
        static readonly DbProviderServices Inner = (DbProviderServices)Linq.GetField("Instance", Any).GetValue(null);
        internal static readonly SQLiteEF4Services Instance = new SQLiteEF4Services();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree tree)
        {
            var cmd = Inner.CreateCommandDefinition(manifest, tree).CreateCommand();
            // The wrapped provider's SQL is rewritten to call changes(), SQLite's built-in count
            // of rows changed by the most recent INSERT, UPDATE or DELETE, in place of
            // last_rows_affected().
            cmd.CommandText = cmd.CommandText.Replace("last_rows_affected()", "changes()");
            var query = tree as DbQueryCommandTree;
            if (query != null)
            {
                // Result columns that are expressions (as in the UNION ALL of an Include) have no declared
                // type and would come back as Int64: a TYPES prefix gives every column its store type.
                var row = (RowType)((CollectionType)query.Query.ResultType.EdmType).TypeUsage.EdmType;
                cmd.CommandText = "TYPES " + string.Join(", ", row.Properties.Select(p => manifest.GetStoreType(p.TypeUsage).EdmType.Name)) + ";" + cmd.CommandText;
            }
            return CreateCommandDefinition(cmd);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection) => Inner.GetProviderManifestToken(connection);

        protected override DbProviderManifest GetDbProviderManifest(string token)
        {
            var t = Linq.Assembly.GetType("System.Data.SQLite.Linq.SQLiteProviderManifest", true);
            var m = FormatterServices.GetUninitializedObject(t);
            typeof(DbXmlEnabledProviderManifest).GetConstructor(Any, null, new[] { typeof(XmlReader) }, null)
                .Invoke(m, new[] { t.GetMethod("GetProviderManifest", Any).Invoke(null, null) });
            var opts = typeof(SQLiteConnection).GetMethod("ParseConnectionString", Any, null,
                new[] { typeof(string), typeof(bool), typeof(bool), typeof(bool) }, null).Invoke(null, new object[] { token, false, true, false });
            t.GetMethod("SetFromOptions", Any).Invoke(m, new[] { opts });
            return (DbProviderManifest)m;
        }
    }
}
