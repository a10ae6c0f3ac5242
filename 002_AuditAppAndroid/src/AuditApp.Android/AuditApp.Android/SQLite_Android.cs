/*
 * Gives a connection to learndoa.db3 in the Personal folder and seeds a newly created file from
 * the learndoa.sql asset; each call opens a new connection.
 */
using System;
using System.IO;
using SQLite.Net;
using Xamarin.Forms;

[assembly: Dependency(typeof(Myapp.Droid.SQLite_Android))]
namespace Myapp.Droid
{
    public class SQLite_Android : ISQLite
    {
        public SQLiteConnection GetConnection()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "learndoa.db3");
            // Checked before the connection is opened, because opening creates the file; the
            // script runs only for a file that did not exist yet.
            var isNew = !File.Exists(path);
            var connection = new SQLiteConnection(path);
            if (isNew)
            {
                using (var script = new StreamReader(Android.App.Application.Context.Assets.Open("learndoa.sql")))
                {
                    // a command runs one statement: the script's statements one by one (its texts hold no ;)
                    foreach (var statement in script.ReadToEnd().Split(';'))
                        if (statement.Trim().Length > 0) connection.Execute(statement);
                }
            }
            return connection;
        }
    }
}
