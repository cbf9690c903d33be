/*
 * Serves assets by path from three places in order: the serialized resources dictionary, a static
 * cache of earlier loads, then Resources.Load, caching only non-null results. The static methods
 * rely on Awake having set Instance and created the cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FullInspector;

public class ResourceManager : BaseBehavior
{
    [SerializeField]
    Dictionary<string, Object> resources = null;
    private static ResourceManager Instance;
    private static Dictionary<string, Object> loadedAssets;

    #region Load Object
    /// <summary>
    /// A null or empty path returns null before any lookup.
    /// </summary>
    public static Object Load(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;

        Object res = null;
        if (Instance.resources.TryGetValue(path, out res)) return res;
        if (loadedAssets.TryGetValue(path, out res)) return res;

        res = Resources.Load(path);

        if (res != null)
        {
            loadedAssets.Add(path, res);
        }

        return res;
    }

    /// <summary>
    /// Yields one frame, then checks only the static cache, not the serialized dictionary, and
    /// hands the callback whatever Resources.Load returns, null included, without caching it.
    /// </summary>
    static IEnumerator LoadAsyncCo(string path, System.Action<Object> callback)
    {
        yield return null;

        Object res = null;
        if (loadedAssets.TryGetValue(path, out res))
        {
            callback(res);
        }
        else
        {
            res = Resources.Load(path);
            callback(res);
        }
    }

    public static Coroutine LoadAsync(string path, System.Action<Object> callback)
    {
        if (string.IsNullOrEmpty(path)) return null;

        return Instance.StartCoroutine(LoadAsyncCo(path, callback));
    }

    /// <summary>
    /// A cached asset of another type comes back as null through the as cast.
    /// </summary>
    public static T Load<T>(string path) where T : Object
    {
        if (string.IsNullOrEmpty(path)) return null;

        Object res = null;
        if (Instance.resources.TryGetValue(path, out res)) return res as T;
        if (loadedAssets.TryGetValue(path, out res)) return res as T;

        res = Resources.Load<T>(path);

        if (res != null)
        {
            loadedAssets.Add(path, res);
        }

        return res as T;
    }

    static IEnumerator LoadAsyncCo<T>(string path, System.Action<T> callback) where T : Object
    {
        yield return null;

        Object res = null;
        if (loadedAssets.TryGetValue(path, out res))
        {
            callback(res as T);
        }
        else
        {
            res = Resources.Load<T>(path);
            callback(res as T);
        }
    }

    public static Coroutine LoadAsync<T>(string path, System.Action<T> callback) where T : Object
    {
        if (string.IsNullOrEmpty(path)) return null;

        return Instance.StartCoroutine(LoadAsyncCo<T>(path, callback));
    }

    /// <summary>
    /// Clearing the cache first drops its references, so those assets can count as unused when
    /// Unity unloads.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets()
    {
        loadedAssets.Clear();
        return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// A second instance logs an error and leaves Instance pointing at the first.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("More than one instance of " + GetType());
        }

        loadedAssets = new Dictionary<string, Object>();
    }

    #endregion
    
}
