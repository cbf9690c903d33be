using System.IO;
using Microsoft.Data.Sqlite;

/// <summary>
/// Builds the game's SQLite data file from its SQL script (what the Unity project shipped ready
/// made in StreamingAssets).
/// </summary>
public static class DataFile
{
	public static void Build(string sqlPath, string dbPath)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dbPath)));
		File.Delete(dbPath);
		using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbPath, Pooling = false }.ToString()))
		{
			connection.Open();
			using (var command = connection.CreateCommand())
			{
				command.CommandText = File.ReadAllText(sqlPath);
				command.ExecuteNonQuery();
			}
		}
	}
}
