/*
 * The ISQLiteDb the pages resolve: the dictionary database in the app's data folder, built once
 * from the SQL script shipped with the app when the file is missing.
 */
using System;
using System.IO;
using SQLite;

namespace SelnoTra
{
    public class SQLiteDb : ISQLiteDb
    {
        const string DatabaseName = "sinonimi.db3";
        static readonly object buildLock = new object();

        public SQLiteAsyncConnection GetConnection()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            var path = Path.Combine(folder, DatabaseName);
            lock (buildLock)
            {
                if (!File.Exists(path))
                {
                    using (var reader = new StreamReader(typeof(SQLiteDb).Assembly.GetManifestResourceStream("SelnoTra.sqldb.sinonimi.sql")))
                    using (var db = new SQLiteConnection(path))
                    {
                        SQLitePCL.raw.sqlite3_exec(db.Handle, reader.ReadToEnd());
                    }
                }
            }
            return new SQLiteAsyncConnection(path);
        }
    }
}
