// Stand-in for SQLite.Net-PCL (not served by any registry here): a connection that runs SQL with ? parameters,
// one statement a command (what follows the first is not run), maps rows to objects by column name, and inserts
// objects honouring [PrimaryKey, AutoIncrement].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;
using SQLite.Net.Attributes;

namespace SQLite.Net.Attributes
{
	[AttributeUsage(AttributeTargets.Property)] public class PrimaryKeyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Property)] public class AutoIncrementAttribute : Attribute { }
}

namespace SQLite.Net
{
	public class SQLiteConnection
	{
		readonly SqliteConnection connection;

		public SQLiteConnection(string databasePath)
		{
			connection = new SqliteConnection("Data Source=" + databasePath);
			connection.Open();
		}

		SqliteCommand Command(string sql, object[] args)
		{
			var command = connection.CreateCommand();
			var end = sql.IndexOf(';');
			while (end >= 0 && SQLitePCL.raw.sqlite3_complete(sql.Substring(0, end + 1)) == 0) end = sql.IndexOf(';', end + 1);
			if (end >= 0) sql = sql.Substring(0, end + 1);
			// Every ? is taken as a parameter, even inside a quoted literal. SQLite.Net-PCL
			// differs: it hands the text to SQLite, where a ? in a literal stays plain text.
			var parts = args.Length == 0 ? new[] { sql } : sql.Split('?');
			command.CommandText = parts[0];
			for (var i = 1; i < parts.Length; i++)
			{
				command.CommandText += "$p" + i + parts[i];
				command.Parameters.AddWithValue("$p" + i, args[i - 1] ?? DBNull.Value);
			}
			return command;
		}

		public int Execute(string query, params object[] args) { return Command(query, args).ExecuteNonQuery(); }

		public T ExecuteScalar<T>(string query, params object[] args)
		{
			// With no row this throws for value types, unlike SQLite.Net-PCL, which returns
			// default(T).
			return (T)Convert.ChangeType(Command(query, args).ExecuteScalar(), typeof(T));
		}

		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			var result = new List<T>();
			using (var reader = Command(query, args).ExecuteReader())
				while (reader.Read())
				{
					var row = new T();
					for (var i = 0; i < reader.FieldCount; i++)
					{
						var property = typeof(T).GetProperty(reader.GetName(i));
						if (property != null && !reader.IsDBNull(i))
							property.SetValue(row, Convert.ChangeType(reader.GetValue(i), property.PropertyType));
					}
					result.Add(row);
				}
			return result;
		}

		public int Insert(object obj)
		{
			var properties = obj.GetType().GetProperties().Where(p => p.CanWrite).ToList();
			var key = properties.FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null && p.GetCustomAttribute<AutoIncrementAttribute>() != null);
			properties.Remove(key);
			var sql = "INSERT INTO " + obj.GetType().Name + " (" + string.Join(", ", properties.Select(p => p.Name)) + ") VALUES ("
				+ string.Join(", ", properties.Select(p => "?")) + ")";
			var count = Execute(sql, properties.Select(p => p.GetValue(obj)).ToArray());
			key?.SetValue(obj, ExecuteScalar<int>("SELECT last_insert_rowid()"));
			return count;
		}
	}
}
