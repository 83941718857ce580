/*
 * Image that shows the flag of the current language and follows Languages.OnLangChange. Icons come
 * from lang_array, and each sprite's name must match a Languages.Language member exactly. In the
 * editor, the SpawnAllToggles menu rebuilds one LangToggle per mapped language under
 * toggles_parrent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    [RequireComponent(typeof(Image))]
    public class LangButton : MonoBehaviour
    {
        public Sprite[] lang_array;
        /// <summary>
        /// Maps each language to its index in lang_array.
        /// </summary>
        Dictionary<Languages.Language, int> lang_icons;

        Image img;

        public Transform toggles_parrent;				// Contains all toggles
        public GameObject toggle_prefab;				// Toggle prefab

        [ContextMenu("SpawnAllToggles")]
        private void SpawnToggles()
        {
            if (toggles_parrent != null && toggle_prefab != null)
            {
                // Builds the map if Awake has not yet done so, e.g. when run from the editor menu.
                if (lang_icons == null)
                {
                    ParseIcons();
                }

                // Goes backwards because DestroyImmediate removes each child at once, which would
                // shift higher indices.
                for (int i = toggles_parrent.childCount - 1; i >= 0; i--)
                {
                    DestroyImmediate(toggles_parrent.GetChild(i).gameObject);
                }

                ToggleGroup group = toggles_parrent.GetComponent<ToggleGroup>();
                // Any enabled LangToggle whose language is missing from Languages.languages hides
                // itself in its own Awake.
                foreach (var pair in lang_icons)
                {
                    GameObject tgl = Instantiate(toggle_prefab);
                    tgl.name = pair.Key.ToString();
                    tgl.transform.SetParent(toggles_parrent);
                    tgl.transform.localScale = Vector3.one;

                    Toggle toggle = tgl.GetComponent<Toggle>();
                    if (toggle != null)
                    {
                        // This local img is the toggle's graphic; the field img is not touched.
                        Image img = toggle.targetGraphic as Image;
                        if (img != null)
                        {
                            img.sprite = GetLangSprite(pair.Key);
                        }

                        LangToggle lang_toggle = tgl.GetComponent<LangToggle>();
                        if (lang_toggle != null)
                        {
                            lang_toggle.lang = pair.Key;
                        }

                        if (group != null)
                        {
                            toggle.group = group;
                        }
                    }
                }
            }
        }

        void Awake()
        {
            img = GetComponent<Image>();
            ParseIcons();
        }

        void ParseIcons()
        {
            lang_icons = new Dictionary<Languages.Language, int>();

            for (int i = 0; i < lang_array.Length; i++)
            {
                if (lang_array[i] != null)
                {
                    // Enum.Parse throws if a sprite name is not a Language member; null slots are
                    // skipped.
                    Languages.Language lang = (Languages.Language)System.Enum.Parse(typeof(Languages.Language), lang_array[i].name);
                    // On a duplicate, the first sprite wins and later ones are only logged.
                    if (!lang_icons.ContainsKey(lang))
                    {
                        lang_icons.Add(lang, i);
                    }
                    else
                    {
                        Debug.Log("Key duplicate " + lang.ToString() + " icon name : " + lang_array[i].name);
                    }
                }
            }
        }

        void OnEnable()
        {
            Languages.Language curr_lang = Languages.GetLanguage();
            // Syncs immediately, because language changes made while disabled were not heard.
            SetSprite(curr_lang);
            Languages.OnLangChange += SetSprite;
        }

        void OnDisable()
        {
            Languages.OnLangChange -= SetSprite;
        }

        void SetSprite(Languages.Language lang)
        {
            // An unknown language leaves the current sprite unchanged.
            if (lang_icons.ContainsKey(lang))
            {
                img.sprite = GetLangSprite(lang);
            }
        }

        Sprite GetLangSprite(Languages.Language lang)
        {
            Sprite sprite = null;
            if (lang_icons.ContainsKey(lang))
            {
                sprite = lang_array[lang_icons[lang]];
            }

            // Logs and returns null when the language has no icon.
            if (sprite == null)
            {
                Debug.Log("No lang icon for " + lang);
            }

            return sprite;
        }
    }
}
