using System.IO;
using UnityEngine;

/// <summary>
/// Analytics storage on the device: saveData queues a record in a file under the persistent data
/// path, so that a quit loses none, and sendData appends the queued records to the analytics file,
/// one JSON line per record.
/// </summary>
public static class DBManager
{
    static string QueuePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "analytics-queue.jsonl");
        }
    }

    public static string FilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "analytics.jsonl");
        }
    }

    public static void saveData(string table, JSONObject record)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.AppendAllLines(QueuePath, new[] { "{\"table\":\"" + table + "\",\"record\":" + record + "}" });
    }

    public static void sendData()
    {
        // The device gets its id the first time records are handled, so later records carry it.
        if (PlayerPrefs.GetString("DeviceID", string.Empty) == string.Empty)
        {
            PlayerPrefs.SetString("DeviceID", System.Guid.NewGuid().ToString());
            PlayerPrefs.Save();
        }
        if (!File.Exists(QueuePath))
        {
            return;
        }
        File.AppendAllText(FilePath, File.ReadAllText(QueuePath));
        File.Delete(QueuePath);
    }
}
