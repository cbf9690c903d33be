/*
 * Wraps one shared SQLiteDB connection and runs queries either immediately or spread over frames.
 * OpenAtPersistent opens a database under the persistent data path, first copying it from
 * streaming assets when no persistent file exists. ExecuteQuery prepares, binds, steps and
 * releases a statement in one call. ExecuteQueryAsync queues coroutines so that only one at a time
 * uses the shared asyncQuery field; each finished coroutine dequeues itself and starts the next. A
 * connection must be open before any query runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class SQLite
{
    /// <summary>
    /// The single connection used by every method; null means closed, which is what isConnected
    /// tests.
    /// </summary>
    private static SQLiteDB db;
    /// <summary>
    /// Statement of the running async query, shared by PrepareQueryCoroutine and
    /// ExecuteQueryCoroutine, so only the coroutine at the head of the queue may touch it.
    /// </summary>
    private static SQLiteQuery asyncQuery;

    /// <summary>
    /// Pending async queries; the head is the coroutine currently running, and it removes itself
    /// when finished.
    /// </summary>
    private static Queue<IEnumerator> queryQueue = new Queue<IEnumerator>();

    public static bool isConnected
    {
        get { return db != null; }
    }

    /// <summary>
    /// Returns 0 when an existing persistent file was opened, 1 when the streaming-assets copy was
    /// written to persistent storage and opened, and 2 otherwise, after closing any connection.
    /// Calling it while already connected also returns 2 and leaves the database closed.
    /// </summary>
    public static int OpenAtPersistent(string path)
    {
        if (!isConnected)
        {
            var persistentPath = Storage.BuildPath(Application.persistentDataPath, path);

            if (Storage.Exists(persistentPath))
            {
                Open(persistentPath);
                return 0;
            }

            // Storage.WriteTo resolves path against persistentDataPath, so the copy lands at
            // persistentPath and the Open below finds it.
            var asset = Storage.ReadFromStreamingAssets(path);
            if (asset != null)
            {
                Storage.WriteTo(asset, path);
                Open(persistentPath);
                return 1;
            }
        }

        Close();
        return 2;
    }

    public static void Open(string path)
    {
        if (!isConnected)
        {
            db = new SQLiteDB();
            db.Open(path);
            // A key is applied only when PlayerDataManager.hexKey is non-empty; otherwise the file
            // is opened without one.
            if (!string.IsNullOrEmpty(PlayerDataManager.hexKey))
            {
                db.Key(PlayerDataManager.hexKey);
            }
        }
    }

    public static void Close()
    {
        if (isConnected)
        {
            db.Close();
            db = null;
        }
    }

    #region Method Execute Query

    /// <summary>
    /// Runs on the calling thread. For reads it returns one dictionary per row keyed by column
    /// name, e.g. two rows with columns id and name give a list of two dictionaries with those
    /// keys. For writes it steps once and returns null, and it also returns null when not
    /// connected.
    /// </summary>
    public static List<Dictionary<string, object>> ExecuteQuery(string queryString, bool isReadQuery = true, params object[] parameter)
    {
        if (!isConnected)
        {
            Debug.LogError("No database connected.");
            return null;
        }

        var query = PrepareQuery(queryString, parameter);
        List<Dictionary<string, object>> result = null;
        if (isReadQuery)
        {
            result = new List<Dictionary<string, object>>();
            while (query.Step())
            {
                var row = new Dictionary<string, object>();
                for (int i = 0; i < query.Names.Length; i++)
                {
                    row.Add(query.Names[i], query.GetValue(i));
                }
                result.Add(row);
            }
        }
        else
        {
            // A write needs only one step; any rows it might produce are ignored.
            query.Step();
        }
        query.Release();
        query = null;
        return result;
    }

    /// <summary>
    /// Spreads one query over several frames, yielding after each bound parameter and each row. It
    /// must run only as the queue head because it reads and clears the shared asyncQuery.
    /// </summary>
    private static IEnumerator ExecuteQueryCoroutine(string queryString, bool isReadQuery = false,
                                                     Action<List<Dictionary<string, object>>> callback = null,
                                                     params object[] parameter)
    {
        yield return null;

        // Waits until every parameter is bound into asyncQuery before stepping.
        yield return Coroutiner.StartCoroutineDelegate(PrepareQueryCoroutine(queryString, parameter));

        List<Dictionary<string, object>> result = null;
        if (isReadQuery)
        {
            result = new List<Dictionary<string, object>>();
            while (asyncQuery.Step())
            {
                yield return null;

                var row = new Dictionary<string, object>();
                for (int i = 0; i < asyncQuery.Names.Length; i++)
                {
                    row.Add(asyncQuery.Names[i], asyncQuery.GetValue(i));
                }
                result.Add(row);
            }
        }
        else
        {
            asyncQuery.Step();
            yield return null;
        }
        asyncQuery.Release();
        asyncQuery = null;
        yield return null;

        // Callback exceptions are logged and swallowed so the queue below still advances; write
        // queries pass null to the callback.
        if (callback != null)
        {
            try
            {
                callback(result);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Removes this coroutine, the head, then starts the next one; this hand-off is what starts
        // every queued query after the first.
        queryQueue.Dequeue();
        if (queryQueue.Count > 0)
        {
            Coroutiner.StartCoroutineDelegate(queryQueue.Peek());
        }
    }

    /// <summary>
    /// Queues a query and returns at once; results arrive later through callback. When not
    /// connected nothing is queued and the callback is never called.
    /// </summary>
    public static void ExecuteQueryAsync(string queryString, bool isReadQuery = false,
                                         Action<List<Dictionary<string, object>>> callback = null,
                                         params object[] parameter)
    {
        if (!isConnected)
        {
            Debug.LogError("No database connected.");
            return;
        }

        var routine = ExecuteQueryCoroutine(queryString, isReadQuery, callback, parameter);
        queryQueue.Enqueue(routine);
        // A count of one after enqueuing means the queue was empty, so nothing else would start
        // this routine; otherwise the running coroutine starts it when done.
        if (queryQueue.Count <= 1)
        {
            Coroutiner.StartCoroutineDelegate(routine);
        }
    }

    #endregion

    /// <summary>
    /// Binds parameters in argument order. Integers are bound as doubles, e.g. 42 becomes 42.0;
    /// strings and byte arrays bind as themselves; anything else, including null or bool, binds as
    /// NULL.
    /// </summary>
    private static SQLiteQuery PrepareQuery(string queryString, params object[] parameter)
    {
        var query = new SQLiteQuery(db, queryString);
        foreach (var param in parameter)
        {
            if (param is string)
            {
                query.Bind((string)param);
            }
            else if (param is int || param is long)
            {
                query.Bind((double)Convert.ToInt64(param));
            }
            else if (param is double || param is float)
            {
                query.Bind(Convert.ToDouble(param));
            }
            else if (param is byte[])
            {
                query.Bind((byte[])param);
            }
            else
            {
                query.BindNull();
            }
        }
        return query;
    }

    /// <summary>
    /// Same mapping as PrepareQuery except that int uses the int overload, and a frame is yielded
    /// after creating the statement and after each binding.
    /// </summary>
    private static IEnumerator PrepareQueryCoroutine(string queryString, params object[] parameter)
    {
        asyncQuery = new SQLiteQuery(db, queryString);
        yield return null;
        foreach (var param in parameter)
        {
            if (param is string)
            {
                asyncQuery.Bind((string)param);
            }
            else if (param is int)
            {
                asyncQuery.Bind((int)param);
            }
            else if (param is long)
            {
                asyncQuery.Bind((double)Convert.ToInt64(param));
            }
            else if (param is double || param is float)
            {
                asyncQuery.Bind(Convert.ToDouble(param));
            }
            else if (param is byte[])
            {
                asyncQuery.Bind((byte[])param);
            }
            else
            {
                asyncQuery.BindNull();
            }
            yield return null;
        }
    }
}
