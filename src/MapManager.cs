/*
 * On load, scrolls the map content so the level marker saved in "boatOnLvl" is in view. Level 0
 * leaves the map untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapManager : MonoBehaviour {
    public RectTransform ContentMap;
    public Transform Levels;

    private void Awake()
    {
        int level = PlayerPrefs.GetInt("boatOnLvl");
        if(level == 0)
        {
            return;
        }
        var lvlPos = Levels.FindChild(level.ToString());
        if (lvlPos == null)
        {
            // If there is no child with that number, the previous level's child is tried.
            level--;
            lvlPos = Levels.FindChild(level.ToString());
        }
        // Example: a marker at x 2000 gives -2000 × 0.7625094 + 500 ≈ -1025.
        SetPosMap((-lvlPos.GetComponent<RectTransform>().anchoredPosition.x * 0.7625094f) + 500);
    }

    void SetPosMap(float offset)
    {
        // The result is clamped to -11000…0, and y is reset to 0.
        ContentMap.anchoredPosition = new Vector2(Mathf.Clamp(offset, -11000f, 0f), 0f);
    }
}
