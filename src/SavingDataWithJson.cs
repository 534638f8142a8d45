/*
 * Writes any JsonUtility-serializable object to a file as JSON and reads it back; File.CreateText
 * replaces an existing file.
 */
using System.IO;
using UnityEngine;

public static class SavingDataWithJson
{
    public static void SaveData<T>(T data, string path)
    {
        string jsonString = JsonUtility.ToJson(data);
        using (StreamWriter writer = File.CreateText(path))
        {
            writer.Write(jsonString);
        }
    }

    /// <summary>
    /// File.OpenText throws if the path does not exist.
    /// </summary>
    public static T LoadData<T>(string path)
    {
        using (StreamReader r = File.OpenText(path))
        {
            string jsonReadString = r.ReadToEnd();
            return JsonUtility.FromJson<T>(jsonReadString);
        }
    }
}
