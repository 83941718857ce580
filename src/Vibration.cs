using FenveFen;
using UnityEngine;

/// <summary>
/// Short vibration, only while vibration is on in the settings.
/// </summary>
public static class Vibration
{
    /// <summary>
    /// The device vibrates for its own fixed time; the length is not used by Handheld.
    /// </summary>
    public static void Vibrate(long milliseconds)
    {
        if (GameSettings.IsVibroEnabled())
        {
            Handheld.Vibrate();
        }
    }
}
