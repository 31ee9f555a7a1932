using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The player's saved values, kept through ES2 under "userStats". inAccount picks the signed-in
/// account's entries (Username, UserID), which are kept apart from the uploaded stats.
/// </summary>
public class UserStats
{
    public Dictionary<string, object> stats = new Dictionary<string, object>();
    public Dictionary<string, object> account = new Dictionary<string, object>();

    string folder;

    static UserStats instance;

    // Loaded on first use of each save folder.
    public static UserStats Instance
    {
        get
        {
            if (instance == null || instance.folder != Application.persistentDataPath)
            {
                instance = ES2.Exists("userStats") ? ES2.Load<UserStats>("userStats") : new UserStats();
                instance.folder = Application.persistentDataPath;
            }
            return instance;
        }
    }

    Dictionary<string, object> Entries(bool inAccount)
    {
        return inAccount ? account : stats;
    }

    // A missing key reads as the type's default; a value reads back as the type asked.
    public T GetValue<T>(string key, bool inAccount = false)
    {
        object value;
        if (!Entries(inAccount).TryGetValue(key, out value) || value == null)
            return default(T);
        if (value is T)
            return (T)value;
        return JToken.FromObject(value).ToObject<T>();
    }

    public void SetValue<T>(string key, T value, bool inAccount = false)
    {
        Entries(inAccount)[key] = value;
        ES2.Save(this, "userStats");
    }

    public bool HasKey(string key, bool inAccount = false)
    {
        return Entries(inAccount).ContainsKey(key);
    }

    public List<string> GetStringList(string key)
    {
        return GetValue<List<string>>(key) ?? new List<string>();
    }

    public void AddToStrList(string key, string text)
    {
        List<string> list = GetStringList(key);
        list.Add(text);
        SetValue(key, list);
    }
}
