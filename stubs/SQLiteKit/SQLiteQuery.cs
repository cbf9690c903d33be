// Stands in for the SQLiteKit plug-in's SQLiteQuery: one prepared statement on a SQLiteDB's Microsoft.Data.Sqlite connection, driven through its SQLitePCL handle because `?` parameters are bound by position.
using System;
using SQLitePCL;

public class SQLiteQuery
{
	private sqlite3 handle;
	private sqlite3_stmt stmt;
	private int next = 1;

	public string[] Names { get; private set; }

	public SQLiteQuery(SQLiteDB db, string sql)
	{
		handle = db.connection.Handle;
		Check(raw.sqlite3_prepare_v2(handle, sql, out stmt));
		Names = new string[raw.sqlite3_column_count(stmt)];
		for (int i = 0; i < Names.Length; i++)
		{
			Names[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string();
		}
	}

	public void Bind(string value)
	{
		Check(raw.sqlite3_bind_text(stmt, next++, value));
	}

	public void Bind(double value)
	{
		Check(raw.sqlite3_bind_double(stmt, next++, value));
	}

	public void Bind(int value)
	{
		Check(raw.sqlite3_bind_int(stmt, next++, value));
	}

	public void Bind(byte[] value)
	{
		Check(raw.sqlite3_bind_blob(stmt, next++, value));
	}

	public void BindNull()
	{
		Check(raw.sqlite3_bind_null(stmt, next++));
	}

	public bool Step()
	{
		int rc = raw.sqlite3_step(stmt);
		if (rc == raw.SQLITE_ROW)
		{
			return true;
		}
		if (rc != raw.SQLITE_DONE)
		{
			Check(rc);
		}
		return false;
	}

	public object GetValue(int column)
	{
		switch (raw.sqlite3_column_type(stmt, column))
		{
			case raw.SQLITE_INTEGER:
				long whole = raw.sqlite3_column_int64(stmt, column);
				return whole >= int.MinValue && whole <= int.MaxValue ? (object)(int)whole : whole;
			case raw.SQLITE_FLOAT:
				return raw.sqlite3_column_double(stmt, column);
			case raw.SQLITE_TEXT:
				return raw.sqlite3_column_text(stmt, column).utf8_to_string();
			case raw.SQLITE_BLOB:
				return raw.sqlite3_column_blob(stmt, column).ToArray();
			default:
				return null;
		}
	}

	public void Release()
	{
		stmt.Dispose();
	}

	private void Check(int rc)
	{
		if (rc != raw.SQLITE_OK)
		{
			throw new Exception("SQLite error " + rc + ": " + raw.sqlite3_errmsg(handle).utf8_to_string());
		}
	}
}
