// Stand-in (a shim) for SQLite4Unity3d, the sqlite-net copy that Lib/LocalStorage.cs imports by namespace:
// the names it uses, handed on to the sqlite-net-pcl package (namespace SQLite), which does the
// work. The package knows a primary key only by its own attribute type, so for columns marked
// with this namespace's [PrimaryKey] CreateTable adds a unique index (which INSERT OR REPLACE
// replaces on) and Delete by key deletes by that column.
using System;
using System.Linq;
using System.Reflection;

namespace SQLite4Unity3d
{
    public enum SQLiteOpenFlags
    {
        ReadWrite = SQLite.SQLiteOpenFlags.ReadWrite,
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks)
            : base(databasePath, (SQLite.SQLiteOpenFlags)openFlags, storeDateTimeAsTicks)
        {
        }

        public new SQLite.CreateTableResult CreateTable<T>(SQLite.CreateFlags createFlags = SQLite.CreateFlags.None)
        {
            SQLite.CreateTableResult result = base.CreateTable<T>(createFlags);
            string key = KeyColumn(typeof(T));
            if (key != null) CreateIndex(GetMapping<T>().TableName, key, true);
            return result;
        }

        public new int Delete<T>(object primaryKey)
        {
            string key = KeyColumn(typeof(T));
            if (key == null) return base.Delete<T>(primaryKey);
            return Execute("delete from \"" + GetMapping<T>().TableName + "\" where \"" + key + "\" = ?", primaryKey);
        }

        static string KeyColumn(Type type)
        {
            PropertyInfo key = type.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute), true));
            return key?.Name;
        }
    }
}
