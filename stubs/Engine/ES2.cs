// Stand-in for ES2 (Easy Save 2): each tag is a JSON file in the save folder.
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class ES2
{
    static string PathOf(string tag) { return Path.Combine(Application.persistentDataPath, tag + ".es2"); }

    public static bool Exists(string tag) { return File.Exists(PathOf(tag)); }

    public static void Save<T>(T data, string tag)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(tag), JsonConvert.SerializeObject(data));
    }

    public static T Load<T>(string tag) { return JsonConvert.DeserializeObject<T>(File.ReadAllText(PathOf(tag))); }
}
