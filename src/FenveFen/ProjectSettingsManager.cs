/*
 * Reads the ProjectSettings text asset on the first access to settings, maps its JSON onto the
 * ProjectSettings fields by name with LitJson, and returns that cached object afterwards.
 */
using LitJson;
using UnityEngine;

namespace FenveFen
{
    /// <summary>
    /// Project settings read once from Resources/ProjectSettings.json.
    /// </summary>
    public static class ProjectSettingsManager
    {
        public class ProjectSettings
        {
            public bool billing_manager_debug;
            public bool analytics_manager_debug;
            public string android_analytics_id;
        }

        private static ProjectSettings loaded;

        public static ProjectSettings settings
        {
            get
            {
                // If the asset is absent, Resources.Load returns null and reading its text throws
                // before anything is cached.
                if (loaded == null)
                {
                    TextAsset asset = Resources.Load<TextAsset>("ProjectSettings");
                    loaded = JsonMapper.ToObject<ProjectSettings>(asset.text);
                }
                return loaded;
            }
        }
    }
}
