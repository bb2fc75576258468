using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class ItemDatabase : Singleton<ItemDatabase>
{
    public const string saveFolder = "autosave";
    public const string dataFolder = "data";
    public const string dataName = "data";

    public const string defaultSaveName = "autoSave";

    private string connectionString;
    private string dataConnsectionString;

    public string ConnectionString
    {
        get
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                string dbName = string.IsNullOrEmpty(ApplicationManager.Instance.SaveName) ? defaultSaveName : ApplicationManager.Instance.SaveName;
                string path = Application.persistentDataPath + Path.AltDirectorySeparatorChar + saveFolder + Path.AltDirectorySeparatorChar + dbName + ".db";
                connectionString = "URI=file:" + path;
            }
            return connectionString;
        }
    }

    public string DefaultConnectionString
    {
        get
        {
            if (string.IsNullOrEmpty(dataConnsectionString))
            {
                string path = Application.persistentDataPath + Path.AltDirectorySeparatorChar + dataFolder + Path.AltDirectorySeparatorChar + dataName + ".db";
                dataConnsectionString = "URI=file:" + path;
            }

            return dataConnsectionString;
        }
    }

    public bool Ready { get; private set; }

    private bool SameDbFile(string pathFrom, string pathTo)
    {
        string hashFrom = GetMD5(pathFrom);
        string hashTo = GetMD5(pathTo);

        if (string.IsNullOrEmpty(hashFrom) || string.IsNullOrEmpty(hashTo))
            return false;

        return hashFrom.Equals(hashTo, StringComparison.Ordinal);
    }

    private string GetMD5(string path)
    {
        using (MD5 md5 = MD5.Create())
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return Encoding.Default.GetString(md5.ComputeHash(stream));
                }
            } catch (Exception ex)
            {
                Debug.LogWarning(ex);
                return null;
            }
        }
    }

    private string GetMD5(byte[] file)
    {
        using (MD5 md5 = MD5.Create())
        {
            return Encoding.Default.GetString(md5.ComputeHash(file));
        }
    }

    private IEnumerator Start()
    {
        string dbName = string.IsNullOrEmpty(ApplicationManager.Instance.SaveName) ? defaultSaveName : ApplicationManager.Instance.SaveName;

        string dataPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + dataFolder + Path.AltDirectorySeparatorChar + dataName + ".db";
        string savePath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + saveFolder + Path.AltDirectorySeparatorChar + dbName + ".db";

#if UNITY_EDITOR
        string defaultPath = "file://" + Application.streamingAssetsPath + "/Data.db";
#else
        string defaultPath = "jar:file://" + Application.dataPath + "!/assets/Data.db";
#endif

        WWW www = new WWW(defaultPath);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            if (File.Exists(dataPath))
            {
                string dbhash = GetMD5(www.bytes);
                string dataHash = GetMD5(dataPath);
                if (!dbhash.Equals(dataHash))
                {
                    File.Delete(dataPath);
                    File.WriteAllBytes(dataPath, www.bytes);

                    if (File.Exists(savePath))
                    {
                        SQLite.Instance.UpdateSave();
                    }
                    else
                    {
                        Directory.CreateDirectory(Application.persistentDataPath + Path.AltDirectorySeparatorChar + saveFolder);
                        File.WriteAllBytes(savePath, www.bytes);
                        SQLite.Instance.ClearSavedData(ConnectionString);
                    }
                }
                else if (!File.Exists(savePath))
                {
                    Directory.CreateDirectory(Application.persistentDataPath + Path.AltDirectorySeparatorChar + saveFolder);
                    File.WriteAllBytes(savePath, www.bytes);
                    SQLite.Instance.ClearSavedData(ConnectionString);
                }
            }
            else
            {
                Directory.CreateDirectory(Application.persistentDataPath + Path.AltDirectorySeparatorChar + dataFolder);
                File.WriteAllBytes(dataPath, www.bytes);
                Directory.CreateDirectory(Application.persistentDataPath + Path.AltDirectorySeparatorChar + saveFolder);
                if (File.Exists(savePath))
                {
                    File.Delete(savePath);
                }
                File.WriteAllBytes(savePath, www.bytes);
                SQLite.Instance.ClearSavedData(ConnectionString);
            }
        }
        else
        {
            Debug.LogError(www.error);
        }
        www.Dispose();

        Ready = true;

        yield return new WaitForEndOfFrame();
    }
}
