using FenveFen;
using UnityEngine;

/// <summary>
/// Finds audio clips in Resources: voice clips under "Voice/code/name" for the current language,
/// clips shared by every language under "Sounds/name".
/// </summary>
public static class LanguageAudio
{
    public static AudioClip GetSoundByName(string name, bool common = false)
    {
        if (common)
        {
            return Resources.Load<AudioClip>("Sounds/" + name);
        }
        return Resources.Load<AudioClip>("Voice/" + Languages.languages[Languages.GetLanguage()] + "/" + name);
    }
}
