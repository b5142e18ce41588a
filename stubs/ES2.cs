// Stand-in for Easy Save 2 (ES2): a small working replacement written for this project. An
// identifier is "file?tag=T&..."; the tags of one file are kept in one JSON file under
// Application.persistentDataPath. The other settings of an identifier (encrypt, password) are
// not applied.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
    static void Parse(string identifier, out string path, out string tag)
    {
        int queryStart = identifier.IndexOf('?');
        string file = queryStart < 0 ? identifier : identifier.Substring(0, queryStart);
        path = Path.Combine(Application.persistentDataPath, file);
        tag = null;
        if (queryStart >= 0)
        {
            foreach (string setting in identifier.Substring(queryStart + 1).Split('&'))
            {
                if (setting.StartsWith("tag="))
                {
                    tag = setting.Substring(4);
                }
            }
        }
    }

    static JsonObject ReadFile(string path)
    {
        return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
    }

    static JsonNode ReadTag(string identifier)
    {
        Parse(identifier, out string path, out string tag);
        JsonNode node = ReadFile(path)[tag];
        if (node == null)
        {
            throw new IOException("ES2: no tag '" + tag + "' in " + path);
        }
        return node;
    }

    static void WriteTag(string identifier, JsonNode value)
    {
        Parse(identifier, out string path, out string tag);
        JsonObject file = ReadFile(path);
        file[tag] = value;
        File.WriteAllText(path, file.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }

    public static void Save<T>(T param, string identifier)
    {
        WriteTag(identifier, JsonSerializer.SerializeToNode(param));
    }

    public static void Save<TKey, TValue>(Dictionary<TKey, TValue> param, string identifier)
    {
        WriteTag(identifier, JsonSerializer.SerializeToNode(param));
    }

    public static T Load<T>(string identifier)
    {
        return ReadTag(identifier).Deserialize<T>();
    }

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier)
    {
        return ReadTag(identifier).Deserialize<Dictionary<TKey, TValue>>();
    }

    /// <summary>
    /// True if the file exists and, when the identifier names a tag, holds that tag.
    /// </summary>
    public static bool Exists(string identifier)
    {
        Parse(identifier, out string path, out string tag);
        return File.Exists(path) && (tag == null || ReadFile(path).ContainsKey(tag));
    }

    /// <summary>
    /// Deletes the tag that the identifier names, or else the whole file.
    /// </summary>
    public static void Delete(string identifier)
    {
        Parse(identifier, out string path, out string tag);
        if (tag == null)
        {
            File.Delete(path);
            return;
        }
        JsonObject file = ReadFile(path);
        if (file.Remove(tag))
        {
            File.WriteAllText(path, file.ToJsonString());
        }
    }

    public static byte[] LoadRaw(string identifier)
    {
        Parse(identifier, out string path, out _);
        return File.ReadAllBytes(path);
    }

    public static void SaveRaw(byte[] bytes, string identifier)
    {
        Parse(identifier, out string path, out _);
        File.WriteAllBytes(path, bytes);
    }
}
