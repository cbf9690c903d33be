/*
 * Fetches images by URL and caches them as PNG files under the persistent data path. The URL is
 * turned into a file name. If that file exists, it is read and decoded at once; otherwise a
 * download runs as a coroutine on Coroutiner, saves the texture when there is no error, and then
 * hands it to the callback. LoadAsync wraps this for NGUI, showing a loading object until the
 * texture is set on a UITexture. Empty keys do nothing and never call back.
 */
using UnityEngine;
using System.Collections;
using System;

public static class ImageLoader
{
  public static void Load(string key, Action<Texture2D> callback)
  {
    if (string.IsNullOrEmpty(key))
      return;

    if (IsImageSavedInDisk(key) == false)
      Coroutiner.StartCoroutineDelegate(DownloadImage(key, callback));
    else
      LoadImage(key, callback);
  }

  static IEnumerator LoadAsyncCo(string key, GameObject loading, UITexture uiTexture)
  {
    if (loading != null)
      NGUITools.SetActive(loading, true);
    // Yields one frame so the loading indicator can be drawn before a cached image is decoded.
    yield return null;

    Action<Texture2D> callback = (Texture2D tex) => {
      if (loading != null)
        NGUITools.SetActive(loading, false);
      if (uiTexture != null)
        uiTexture.mainTexture = tex;
    };

    if (IsImageSavedInDisk(key) == false)
      yield return Coroutiner.StartCoroutineDelegate(DownloadImage(key, callback));
    else
      LoadImage(key, callback);
  }

  public static Coroutine LoadAsync(string key, GameObject loading, UITexture uiTexture)
  {
    if (string.IsNullOrEmpty(key))
      return null;

    return Coroutiner.StartCoroutineDelegate(LoadAsyncCo(key, loading, uiTexture));
  }

  public static void ClearCache(string key)
  {
    if (string.IsNullOrEmpty(key))
      return;

    if (IsImageSavedInDisk(key))
    {
      string filename = ConvertLinkToFileName(key);
      Storage.Delete(filename);
    }
  }

  static bool IsImageSavedInDisk(string key)
  {
    string filename = ConvertLinkToFileName(key);
    string dataPath = Storage.BuildPath(Application.persistentDataPath, filename);
    return Storage.Exists(dataPath);
  }

  static IEnumerator DownloadImage(string key, Action<Texture2D> onDownloadComplete)
  {
    WWW www = new WWW(key);
    yield return www;

    try {
      if (string.IsNullOrEmpty(www.error))
        SaveImageToDisk(key, www.texture);
      onDownloadComplete(www.texture);
    }
    catch (ArgumentNullException e) {
      Debug.LogException(e);
    }
    finally {
      www.Dispose();
    }
  }

  static void LoadImage(string key, Action<Texture2D> callback)
  {
    string name = ConvertLinkToFileName(key);
    byte[] bytes = Storage.ReadFromPersistent(name);
    // Texture2D.LoadImage replaces the 100x100 size with the decoded image's own size.
    Texture2D tex = new Texture2D(100, 100, TextureFormat.ARGB32, false);
    tex.LoadImage(bytes);
    callback(tex);
  }

  static void SaveImageToDisk(string key, Texture2D downloadTexture)
  {
    string name = ConvertLinkToFileName(key);
    byte[] bytes = downloadTexture.EncodeToPNG();
    Storage.WriteTo(bytes, name);
  }

  static string ConvertLinkToFileName(string link)
  {
    return link.Replace(':', '-').Replace('/', '-').Replace('/', '-');
  }
}
