// Stand-in that adapts System.Data.SQLite to Mono's EF4: SQL Server's CHARINDEX(needle, haystack[, start]), which System.Data.SQLite.Linq emits for string tests.
using System;
using System.Data.SQLite;

namespace SQLiteEF4
{
    [SQLiteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
    sealed class CharIndexFunction : SQLiteFunction
    {
        public override object Invoke(object[] a)
        {
            if (a.Length < 2 || a[0] is DBNull || a[1] is DBNull) return null;
            string n = Convert.ToString(a[0]), h = Convert.ToString(a[1]);
            int s = a.Length > 2 && !(a[2] is DBNull) ? Math.Max(Convert.ToInt32(a[2]) - 1, 0) : 0;
            return n.Length == 0 || s > h.Length ? 0L : h.IndexOf(n, s, StringComparison.Ordinal) + 1L;
        }
    }
}
