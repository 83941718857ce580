// Stand-in for the push news plug-in (Java classes com.unity3d.player.UnityPlayer, com.valnovik.pushservice.PSInit
// and PSReceiver, reached through AndroidJavaClass): holds the news item handed to it, keeps and prints
// notifications, computes time zone, date and random strings. News flag: "1" new, "0" read, "-1" none.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PushPlugin
{
    public record Notification(long delayMs, string title, string text, long repeatMs, bool sound, bool vibrate);

    static string[] news = NoNews();
    /// <summary>The notifications set and not cancelled, in order.</summary>
    public static readonly List<Notification> notifications = new List<Notification>();

    static PushPlugin() { Simulation.OnReset += () => { news = NoNews(); notifications.Clear(); }; }
    static string[] NoNews() => new[] { "-1", "", "", "", "", "" };

    /// <summary>Host/test hook: the news item GetPSNews returns.</summary>
    public static void SetNews(string flag, string title, string imageUrl, string description, string actionFlag, string packageId) =>
        news = new[] { flag, title, imageUrl, description, actionFlag, packageId };

    /// <summary>Host/test hook: registers the plug-in's Java classes.</summary>
    public static void Install()
    {
        var context = new AndroidJavaObject((m, a) => throw new Exception("no method " + m));
        var activity = new AndroidJavaObject((m, a) => m == "getApplicationContext" ? context : throw new Exception("no method " + m));
        AndroidJavaClass.Register("com.unity3d.player.UnityPlayer", (m, a) => m == "currentActivity" ? activity : throw new Exception("no field " + m));
        AndroidJavaClass.Register("com.valnovik.pushservice.PSInit", PSInit);
        AndroidJavaClass.Register("com.valnovik.pushservice.PSReceiver", PSReceiver);
    }

    static object PSInit(string method, object[] a)
    {
        switch (method)
        {
            case "PSStart":
                Debug.Log("PushPlugin: started (icon " + a[1] + ", title " + a[2] + ", analytics " + a[4] + ", client " + a[5] + ")");
                return a[5];
            case "GetPSNews": return news.ToArray();
            case "PSSetIsNews": if (news[0] == "1") news[0] = "0"; return null;
            case "PSSendClick": Debug.Log("PushPlugin: click " + a[1]); return null;
            case "gcmtimezone": return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
            case "currentdatetime": return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            case "RandomString":
                string chars = "abcdefghijklmnopqrstuvwxyz0123456789" + ((bool)a[1] ? "!@#$%^&*" : "") + ((bool)a[2] ? "ABCDEFGHIJKLMNOPQRSTUVWXYZ" : "");
                return new string(Enumerable.Range(0, (int)a[0]).Select(_ => chars[System.Random.Shared.Next(chars.Length)]).ToArray());
        }
        throw new Exception("no method " + method);
    }

    static object PSReceiver(string method, object[] a)
    {
        switch (method)
        {
            case "SetNotification":
                return Add(new Notification((long)a[1], (string)a[2], (string)a[3], 0, (int)a[5] == 1, (int)a[6] == 1));
            case "SetRepeatingNotification":
                return Add(new Notification((long)a[1], (string)a[2], (string)a[3], (long)a[5], (int)a[6] == 1, (int)a[7] == 1));
            case "CancelNotification":
                notifications.Clear();
                Debug.Log("PushPlugin: notifications cancelled");
                return null;
        }
        throw new Exception("no method " + method);
    }

    static object Add(Notification n)
    {
        notifications.Add(n);
        Debug.Log("PushPlugin: notification " + n);
        return null;
    }
}
