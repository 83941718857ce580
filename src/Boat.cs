/*
 * Puts the boat at the level marker stored in boatOnLvl and draws a dashed route through markers
 * named 1 to 30. When openLvl is ahead of the boat, it plays a firework on the previous marker and
 * sails to the newly opened level, enabling that level's button on arrival. Progress is kept in
 * PlayerPrefs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Boat : MonoBehaviour 
{
    public Transform LevelParent;
    public Transform LineParent;
    public GameObject Line;
    public float IntervalLine = 2f;
    public Transform Drawer;

    bool ride;

    // Use this for initialization
    void Start()
    {
        int boatOnLvl = PlayerPrefs.GetInt("boatOnLvl");
        // GetInt returns 0 for a missing key, so on a first run the boat starts at level 1.
        if (boatOnLvl == 0)
        {
            PlayerPrefs.SetInt("boatOnLvl", 1);
            boatOnLvl = 1;
        }
        DrawLine(30);
        int open = PlayerPrefs.GetInt("openLvl");
        var boatStay = LevelParent.FindChild(boatOnLvl.ToString());
        transform.position = boatStay.transform.position;
        boatStayLocalPos = boatStay.localPosition;
        if (open > boatOnLvl)
        {
            // The firework plays before the null check, so marker open - 1 must exist even when
            // marker open does not.
            LevelParent.FindChild((open - 1).ToString()).GetComponent<LevelButton>().PlayFirework();
            var go = LevelParent.FindChild(open.ToString());
            if (go == null)
                return;
            ride = true;
            // The new level is saved at departure, so leaving the scene mid-sail still counts the
            // boat as arrived.
            PlayerPrefs.SetInt("boatOnLvl", open);

            transform.DOLocalMove(go.transform.localPosition, 2f).SetEase(Ease.InOutSine).OnComplete(() =>
                {
                    go.GetComponent<Button>().interactable = true;
                    ride = false;
                });

        }
    }

    private Vector3 lastDrawLine;

    void Update()
    {
    }

    void DrawLine(int toLvl)
    {
        if (toLvl <= 1)
            return;

        // Every marker from 1 to toLvl must exist as a child of LevelParent; toLvl 30 gives 29
        // segments.
        Vector3[] buffer = new Vector3[toLvl];
        for (int i = 1; i <= toLvl; i++)
        {
            buffer[i - 1] = LevelParent.FindChild(i.ToString()).position;

        }

        for (int i = 0; i < toLvl - 1; i++)
            DrawLine(buffer[i], buffer[i + 1]);
    }

    void DrawLine(Vector3 from, Vector3 to)
    {
        float Dist = Vector3.Distance(from, to);
        // Dashes are spaced IntervalLine apart from the start of the segment. For example,
        // distance 5 with interval 2 gives a ratio of 2.5, so i runs 0, 1, 2 and places dashes at
        // 0, 2 and 4.
        float IntervalsCount = Dist / IntervalLine;
        for (int i = 0; i < IntervalsCount; i++)
        {
            var line = Instantiate(Line);
            Vector3 lineTanPoint = from + (to - from).normalized * IntervalLine * i;
            line.transform.SetParent(LineParent);
            line.transform.position = lineTanPoint;
            // Each dash is turned so that its local right axis points along the segment.
            line.transform.rotation = Quaternion.FromToRotation(Vector3.right, to - from);
        }
    }
    Vector3 boatStayLocalPos;
    int someCounter;
}
