using System;
using UnityEngine;

public static class Utils
{
    private const string UidKey = "client_uid";

    /// <summary>
    /// Joins the items' strings with ", ".
    /// </summary>
    public static string ConvertToString<T>(T[] items)
    {
        return string.Join(", ", items);
    }

    /// <summary>
    /// The client id, made on first use and kept in PlayerPrefs.
    /// </summary>
    public static string GetUID()
    {
        string uid = PlayerPrefs.GetString(UidKey, string.Empty);
        if (string.IsNullOrEmpty(uid))
        {
            uid = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(UidKey, uid);
            PlayerPrefs.Save();
        }
        return uid;
    }
}
