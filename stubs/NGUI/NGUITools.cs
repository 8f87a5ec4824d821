// Stand-in for NGUI's NGUITools and Localization (NGUI is not available here).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class NGUITools
{
    // A copy of the prefab under parent, keeping the prefab's name, at the parent's origin.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent != null ? parent.transform : null);
        go.name = prefab.name;
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
            go.SetActive(state);
    }

    // Detaches a game object from its parent at once, then destroys it at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null)
            return;
        if (obj is GameObject go)
            go.transform.parent = null;
        Object.Destroy(obj);
    }
}

public static class Localization
{
    static readonly Dictionary<string, string> entries = new Dictionary<string, string>();

    // Reads a "key=value" text file, one entry a line.
    public static void Load(string path)
    {
        foreach (string line in File.ReadAllLines(path))
        {
            int eq = line.IndexOf('=');
            if (eq > 0)
                entries[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
    }

    public static string Get(string key)
    {
        return key != null && entries.TryGetValue(key, out string value) ? value : key;
    }
}
