// Stands in for Easy Save 3 (ES3): a key store kept as JSON in Application.persistentDataPath/SaveFile.es3.
// The file is read on each call, so switching GAME_DATA_DIR between runs needs no cache reset.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    static Dictionary<string, string> Read() => File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
        : new Dictionary<string, string>();

    public static void Save<T>(string key, T value)
    {
        var data = Read();
        data[key] = JsonSerializer.Serialize(value);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
    }

    public static T Load<T>(string key)
    {
        if (!Read().TryGetValue(key, out string json))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in " + FilePath);
        return JsonSerializer.Deserialize<T>(json);
    }

    public static bool KeyExists(string key) => Read().ContainsKey(key);
}
