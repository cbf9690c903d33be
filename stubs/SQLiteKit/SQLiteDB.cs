// Stands in for the SQLiteKit plug-in's SQLiteDB over Microsoft.Data.Sqlite; its plain e_sqlite3 build has no SQLCipher, so Key accepts the key and ignores it (the data file is plain).
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
	internal SqliteConnection connection;

	public void Open(string path)
	{
		connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
		connection.Open();
	}

	public void Key(string hexKey)
	{
	}

	public void Close()
	{
		connection.Dispose();
		connection = null;
	}
}
