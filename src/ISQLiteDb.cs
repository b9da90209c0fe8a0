/*
 * Supplies an async SQLite connection, resolved by the pages through DependencyService.
 */
using SQLite;

namespace SelnoTra
{
    public interface ISQLiteDb
    {
        SQLiteAsyncConnection GetConnection();
    }
}
