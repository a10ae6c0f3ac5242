/*
 * Declares a single method that supplies a SQLite.Net connection to callers.
 */
using SQLite.Net;

namespace Myapp
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
