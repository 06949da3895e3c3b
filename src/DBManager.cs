using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Analytics storage on the device: saveData queues a record, sendData appends the queued records
/// to a file under the persistent data path, one JSON line per record.
/// </summary>
public static class DBManager
{
    static readonly List<string> queue = new List<string>();

    public static string FilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "analytics.jsonl");
        }
    }

    public static void saveData(string table, JSONObject record)
    {
        queue.Add("{\"table\":\"" + table + "\",\"record\":" + record + "}");
    }

    public static void sendData()
    {
        // The device gets its id the first time records are handled, so later records carry it.
        if (PlayerPrefs.GetString("DeviceID", string.Empty) == string.Empty)
        {
            PlayerPrefs.SetString("DeviceID", System.Guid.NewGuid().ToString());
            PlayerPrefs.Save();
        }
        if (queue.Count == 0)
        {
            return;
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.AppendAllLines(FilePath, queue);
        queue.Clear();
    }
}
