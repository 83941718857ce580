/*
 * A single board cell tracks whether it is marked for digging, covered, emptied, under a stone or
 * blocked by interferences, and holds the treasure and stones linked to it. Mark spends one shovel
 * from GameController and shows the cross, and Dig then opens the hole and passes the cell to
 * every linked stone and to the treasure. ExtractTreasure clears the treasure state and notifies
 * the stones. Swamp fades the visible images out with DOTween and forwards the call to the
 * treasure and stones. LevelBuilder fills Treasure and Stone through SetTreasure and SetStone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HoleController : MonoBehaviour
{

    public Image ImageCros, Hole, HoleWithTreasure;
    public ParticleSystem Shiny, ParticleDig, SandWind;

    public TreasureController Treasure;
    public List<StoneController> Stone;

    public bool UnderStone;

    public Index Index;
    public LevelBuilder lvl;

    /// <summary>
    /// Set by Mark and cleared by Dig, Swamp and CoverHole; Dig does nothing unless it is true, so
    /// every dig follows a paid Mark.
    /// </summary>
    private bool isMarked;
    /// <summary>
    /// Raised by TackePlaceInterfere and lowered by ReleasePlaceInterfere, so calls must be paired;
    /// any non-zero value blocks Mark and any positive value blocks Dig.
    /// </summary>
    private int countInterfereOnMe;
    private Sequence fadeSequence;
    private bool extractedTreasure, covered;
    public bool IsCover { get { return covered; } }

    public void CoverHole()
    {
        covered = true;
        // Covering also fades the cross and drops the mark; the shovel spent in Mark is not given
        // back.
        FadeAndOf(ImageCros); isMarked = false;
    }

    public void UncoverHole()
    {
        covered = false;
    }

    public void TackePlaceInterfere() { countInterfereOnMe++; }
    public void ReleasePlaceInterfere() { countInterfereOnMe--; }

    public void Mark()
    {
        // With no stone list the cell cannot be under a stone, so the flag is reset before the
        // checks.
        if (Stone == null)
            UnderStone = false;

        // Marking is refused while covered, emptied, under a stone, already marked, out of shovels
        // or under an interference; only a call that passes costs a shovel.
        if (covered || extractedTreasure || UnderStone || isMarked || GameController.instance.ShovelCount == 0 || countInterfereOnMe != 0)
        {
            return;
        }

        ImageCros.enabled = true;
        isMarked = true;
        GameController.instance.Use1Shovel();
    }

    internal void ExtractStone()
    {
        UnderStone = false;
    }

    public void ExtractTreasure(bool enableHole)
    {
        // This flag blocks later Mark calls and keeps Swamp from fading the plain hole.
        extractedTreasure = true;
        HoleWithTreasure.enabled = false;
        Shiny.Stop();

        // enableHole decides whether an empty hole stays visible once the treasure image is
        // hidden.
        Hole.enabled = enableHole;
        Treasure = null;
        // Each stone covering or bordering this cell is told a treasure was dug out beside it;
        // null entries are skipped.
        foreach (var item in Stone)
        {
            if (item == null)
            {
                continue;
            }

            item.DigBesideTreasure();
        }
    }

    public void Dig()
    {
        if (!isMarked || countInterfereOnMe > 0)
        {
            return;
        }

        ImageCros.enabled = false;
        Hole.enabled = true;
        ParticleDig.Play(true);

        foreach (var item in Stone)
        {
            if (item == null)
            {
                continue;
            }

            item.Dig(this);
            Hole.enabled = true;
        }

        // A cell holding part of a treasure shows the treasure hole and sparkle instead of the
        // plain hole, then passes itself to the treasure.
        if (Treasure)
        {
            HoleWithTreasure.enabled = true;
            Shiny.Play();
            Hole.enabled = false;

            Treasure.Dig(this);
        }

        isMarked = false;
    }

    /// <summary>
    /// Schedules the parameterless Swamp by name after delay seconds and returns the sand effect's
    /// duration plus start lifetime, so a caller such as StartWaveSwamp can wait for it.
    /// </summary>
    public float Swamp(float delay)
    {
        Invoke("Swamp", delay);

        return SandWind.duration + SandWind.startLifetime;
    }

    public void Swamp()
    {
        SandWind.Play();
        if (ImageCros.enabled)
        {
            FadeAndOf(ImageCros);
        }
        // A hole left after treasure extraction stays visible.
        if (Hole.enabled && !extractedTreasure)
        {
            FadeAndOf(Hole);
        }
        if (HoleWithTreasure.enabled)
        {
            Shiny.Stop();
            FadeAndOf(HoleWithTreasure);
        }
        isMarked = false;
        if (Treasure)
        {
            Treasure.Swamp();
        }
        foreach (var item in Stone)
        {

            item.Swamp();
        }
    }

    /// <summary>
    /// Fades the alpha to 0 over 1 s, then disables the image and restores alpha to 1 so a later
    /// enable shows it fully opaque; fadeSequence keeps only the latest sequence.
    /// </summary>
    private void FadeAndOf(Image img)
    {
        Color c = img.color;
        c.a = 0;
        fadeSequence = DOTween.Sequence();
        fadeSequence.Insert(0, img.DOColor(c, 1f).OnComplete(() =>
        {
            img.enabled = false;
            c.a = 1f;
            img.color = c;
        }));
        fadeSequence.AppendInterval(1.5f);

    }

    /// <summary>
    /// Type 0 means no treasure. The prefab is rotated clockwise rotation times before its cell
    /// offsets are read, so the offsets match the final orientation; each offset plus Index then
    /// points at this treasure.
    /// </summary>
    public void SetTreasure(int type, int rotation)
    {
        if (type != 0)
        {
            TreasureController treasure = Instantiate(lvl.GC.PrefabTreasure[type]).GetComponent<TreasureController>();
            treasure.transform.SetParent(transform);
            for (int i = 0; i < rotation; ++i)
                treasure.RotateClockwise();
            var selectedIndex = treasure.GetSelectedIndex();
            lvl.TakePlaceTreasure(Index, selectedIndex, treasure);
            treasure.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Works like SetTreasure, but the stone is parented to the board instead of the cell and
    /// placed on the cell's position at z -0.0125.
    /// </summary>
    public void SetStone(int type, int rotation)
    {
        if (type != 0)
        {
            StoneController stone = Instantiate(lvl.GC.PrefabStone[type]).GetComponent<StoneController>();
            stone.transform.SetParent(transform.parent);
            for (int i = 0; i < rotation; ++i)
                stone.RotateClockwise();
            var selectedIndex = stone.GetSelectedIndex();
            lvl.TakePlaceStone(Index, selectedIndex, stone);
            stone.transform.position = new Vector3(transform.position.x, transform.position.y, -0.0125f);
        }
    }

    /// <summary>
    /// Unless the cell is marked, the cross appears after 1 s and hides after 3 s; the true
    /// argument makes both delays ignore time scale.
    /// </summary>
    public void ShowHintsDig()
    {
        if (isMarked)
        {
            return;
        }

        DOVirtual.DelayedCall(1f, () => { ImageCros.enabled = true; }, true);
        DOVirtual.DelayedCall(3f, () => { ImageCros.enabled = false; }, true);
    }
}
