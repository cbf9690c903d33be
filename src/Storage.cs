/*
 * File helpers mostly rooted at Application.persistentDataPath. Delete, Write, ReadFromPersistent,
 * Serialize and Deserialize take paths relative to it, while Exists and GetFiles take full paths.
 * Serialize turns an object into FullSerializer content, passes it through SecureMe.Encrypt and
 * writes UTF-8 bytes. Deserialize reverses those steps, so the two are used as a pair on the same
 * relative path.
 */
using UnityEngine;
using System.IO;
using System.Text;

public static class Storage
{
    /// <summary>
    /// Joins the parts with '/', adding no separator while the result is still empty, e.g. ("root",
    /// "saves", "a.dat") gives "root/saves/a.dat" and ("", "x") gives "x".
    /// </summary>
    public static string BuildPath(params string[] strings)
    {
        var fullPath = new StringBuilder();
        foreach (var str in strings)
        {
            if (fullPath.Length > 0)
            {
                fullPath.Append('/');
            }
            fullPath.Append(str);
        }
        return fullPath.ToString();
    }

    public static string GetFileName(string path)
    {
        return Path.GetFileName(path);
    }

    /// <summary>
    /// Unlike Delete and Write, the path is used as given, not joined to persistentDataPath.
    /// </summary>
    public static bool Exists(string path)
    {
        return File.Exists(path);
    }

    public static void Delete(string path)
    {
        var fullPath = BuildPath(Application.persistentDataPath, path);
        File.Delete(fullPath);
    }

    /// <summary>
    /// With fileNameOnly the directory part of each match is stripped in place, e.g. "dir/a.txt"
    /// becomes "a.txt".
    /// </summary>
    public static string[] GetFiles(string path, string namePattern, SearchOption option, bool fileNameOnly)
    {
        var files = Directory.GetFiles(path, namePattern, option);
        if (fileNameOnly)
        {
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = Path.GetFileName(files[i]);
            }
        }
        return files;
    }

    public static string[] GetFiles(string path, string namePattern, bool fileNameOnly)
    {
        return GetFiles(path, namePattern, SearchOption.TopDirectoryOnly, fileNameOnly);
    }

    public static string[] GetFiles(string path, string namePattern, SearchOption option)
    {
        return GetFiles(path, namePattern, option, false);
    }

    public static string[] GetFiles(string path, string namePattern)
    {
        return GetFiles(path, namePattern, SearchOption.TopDirectoryOnly, false);
    }

    public static string[] GetFiles(string path)
    {
        return GetFiles(path, "*", SearchOption.TopDirectoryOnly, false);
    }

    public static void Write(string path, byte[] bytes)
    {
        var fullPath = BuildPath(Application.persistentDataPath, path);
        // FileMode.Create truncates an existing file, so the bytes replace its whole content; the
        // containing folder must already exist.
        using (var stream = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// Extension form of Write with the arguments swapped, so callers can write
    /// bytes.WriteTo(path).
    /// </summary>
    public static void WriteTo(this byte[] bytes, string path)
    {
        Write(path, bytes);
    }

    public static byte[] ReadFromPersistent(string path)
    {
        var fullPath = BuildPath(Application.persistentDataPath, path);
        return File.ReadAllBytes(fullPath);
    }

    public static byte[] ReadFromStreamingAssets(string path)
    {
        byte[] bytes = null;

        var assetPath = Application.streamingAssetsPath + "/" + path;
        var www = new WWW(assetPath);
        // Spins until the WWW request finishes, blocking the calling thread, then returns whatever
        // bytes the request produced.
        while (!www.isDone)
        {
        }
        bytes = www.bytes;
        return bytes;
    }

    public static void Serialize<T>(T content, string path)
    {
        // The folder is everything up to and including the last '/', e.g. "saves/p.json" gives
        // persistentDataPath/saves/. A path with no '/' yields the persistent root. Creating it
        // first lets saves go into new subfolders.
        var folder = BuildPath(Application.persistentDataPath, path.Substring(0, path.LastIndexOf('/') + 1));
        Directory.CreateDirectory(folder);

        FileStream dataFile = null;
        try
        {
            var jsondatapath = BuildPath(Application.persistentDataPath, path);
            dataFile = new FileStream(jsondatapath, FileMode.Create, FileAccess.Write);

            string json = FullInspector.SerializationHelpers.SerializeToContent<T, FullInspector.FullSerializerSerializer>(content);
            var secureJson = SecureMe.Encrypt(json);

            var bytesToSave = UTF8Encoding.UTF8.GetBytes(secureJson);
            dataFile.Write(bytesToSave, 0, bytesToSave.Length);
        }
        catch (System.Exception ex)
        {
            // Failures are only logged by message and not rethrown, so the caller gets no signal
            // that the save failed.
            Debug.Log(ex.Message);
        }
        finally
        {
            if (dataFile != null)
            {
                dataFile.Close();
            }
        }
    }

    public static T Deserialize<T>(string path)
    {
        FileStream dataFile = null;
        try
        {
            var jsondatapath = BuildPath(Application.persistentDataPath, path);
            dataFile = new FileStream(jsondatapath, FileMode.Open, FileAccess.Read);
            byte[] bytesToDecrypt = new byte[dataFile.Length];
            var len = bytesToDecrypt.Length;
            var offset = 0;
            // Reads until the buffer is full or Read returns 0, because one Read call may return
            // fewer bytes than requested.
            while (len > 0)
            {
                var count = dataFile.Read(bytesToDecrypt, offset, len);
                if (count == 0)
                {
                    break;
                }
                offset += count;
                len -= count;
            }

            var json = SecureMe.Decrypt(UTF8Encoding.UTF8.GetString(bytesToDecrypt));
            return FullInspector.SerializationHelpers.DeserializeFromContent<T, FullInspector.FullSerializerSerializer>(json);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
        finally
        {
            if (dataFile != null)
            {
                dataFile.Close();
            }
        }

        // Reached only after an exception was logged, e.g. for a missing file, so callers get null
        // for reference types or zeroed values for structs.
        return default(T);
    }
}
