/*
 * Holds the state of one board cell and turns player and pirate actions into visuals on it. A cell
 * is first marked, with a shovel flying in from one side's bar, and then dug. The dig may be
 * refused because of an interfering object, may move a stone instead, or may open a hole and hand
 * the cell to its treasure. Swamp, started in waves by LevelBuilder2, hides holes and clears the
 * mark and dig state. SetTreasure and SetStone place multi-cell objects at load time through the
 * builder, which links every covered cell back to them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HoleController2 : MonoBehaviour
{

    public SpriteRenderer ImageCros;
    public Spine.Unity.SkeletonAnimation ShovelMark;
    public Image Hole;
    public Image HoleWithTreasure;
    public ParticleSystem Shiny;
    public ParticleSystem ParticleDig;
    public ParticleSystem SandWind;
	
    public TreasureController2 Treasure;
    public StoneController2 Stone;
	
	
    /// <summary>
    /// True while a stone covers this cell; cleared when the stone is extracted or has been
    /// destroyed.
    /// </summary>
    public bool UnderStone;
    public Index Index;

    public LevelBuilder2 lvl;
    bool isMarked = false;

    /// <summary>
    /// Number of interfering objects on this cell, raised by TackePlaceInterfere and lowered by
    /// ReleasePlaceInterfere; any nonzero value blocks marking and digging.
    /// </summary>
    int countInterfereOnMe = 0;

    Sequence fadeSequence;
	
    public bool CanMark
    {
        get
        {
            if (covered || extractedTreasure || isMarked || countInterfereOnMe != 0 || !gameObject.activeInHierarchy)
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Like CanMark but ignores interferers, which may leave later; LevelBuilder2.CanDigHole counts
    /// cells by it.
    /// </summary>
    public bool CanMarkSometime
    {
        get
        {
            if (covered || extractedTreasure || isMarked || !gameObject.activeInHierarchy)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// True from marking until the cell is dug; Swamp clears both.
    /// </summary>
    public bool IsMarked { get { return isMarked && !isDiged; } }
    public bool IsCover { get { return covered; } }

    bool extractedTreasure = false;
    bool covered = false;
    bool isDiged = false;

    public void CoverHole()
    {
        covered = true;
        FadeAndOf(ImageCros);
        isMarked = false;
    }

    public void UncoverHole()
    {
        covered = false;
    }

    public void TackePlaceInterfere()
    {
        countInterfereOnMe++;
    }

    public void ReleasePlaceInterfere()
    {
        countInterfereOnMe--;
    }

    /// <summary>
    /// Dji's marking needs at least one shovel. isMarked is set before Use1Shovel, which may start
    /// the dig at once.
    /// </summary>
    public void Mark()
    {
        if (Stone == null)
        {
            UnderStone = false;
        }

        if (covered || extractedTreasure || isMarked || GameController2.instance.ShovelCount == 0 || countInterfereOnMe != 0)
        {
            return;
        }
        ShovelMark.transform.position = GameController2.instance.DjiBar.transform.position;
        ShovelMark.transform.DOMove(ShovelMark.transform.parent.position, 0.3f).OnComplete(delegate () {
            ShovelMark.state.SetAnimation(0, "Mark", false);
        });
        isMarked = true;
        AudioController.PlaySound("Kopanie");
        GameController2.instance.Use1Shovel();
    }

    /// <summary>
    /// The Pirate's marking: no shovel is checked or spent, and the mark flies in from PirateBar.
    /// </summary>
    public void PiratMark()
    {
        if (Stone == null)
        {
            UnderStone = false;
        }

        if (covered || extractedTreasure || isMarked || countInterfereOnMe != 0)
        {
            return;
        }
        ShovelMark.transform.position = GameController2.instance.PirateBar.transform.position;
        ShovelMark.transform.DOMove(ShovelMark.transform.parent.position, 0.3f).OnComplete(delegate ()
        {
            ShovelMark.state.SetAnimation(0, "Mark", false);
        });
        isMarked = true;
    }

    internal void ExtractStone()
    {
        UnderStone = false;
    }

    public void ExtractTreasure(bool enableHole)
    {
        extractedTreasure = true;
        HoleWithTreasure.enabled = false;
        Shiny.Stop();
        Hole.enabled = enableHole;
        Treasure = null;
    }

    /// <summary>
    /// Works only on a marked cell with no hole shown, and first moves the mark far off screen. An
    /// interferer cancels the dig and unmarks the cell, and so does a stone, which is extracted
    /// instead. Only a clear cell is dug, and its treasure is told which side found it.
    /// </summary>
    public void Dig(bool isDjiDig)
    {

        if (!isMarked || Hole.enabled || HoleWithTreasure.enabled)
        { return; }
        ShovelMark.transform.position = Vector2.up * 1000;

        if (countInterfereOnMe > 0)
        {
            ShovelMark.state.SetAnimation(0, "Idle", false);
            isMarked = false;
            return;
        }

        if (UnderStone && Stone)
        {
            Stone.ExtractStone(true);
            ShovelMark.state.SetAnimation(0, "Idle", false);
            isMarked = false;
            return;
        }
        isDiged = true;

        AudioController.PlaySound("Sbor Lopat");
        ShovelMark.state.SetAnimation(0, "Idle", false);
        Hole.enabled = true;
        ParticleDig.Play(true);
        if (Treasure)
        {
            HoleWithTreasure.enabled = true;
            Shiny.Play();
            Hole.enabled = false;
            Treasure.Dig(this, isDjiDig);
        }

    }

    /// <summary>
    /// Schedules Swamp after delay seconds and returns how long the sand effect runs, its duration
    /// plus the particle lifetime, so the caller can wait for it.
    /// </summary>
    public float Swamp(float delay)
    {
        Invoke(nameof(Swamp), delay);
        return SandWind.duration + SandWind.startLifetime;
    }

    public void Swamp()
    {
        SandWind.Play();
        if (ImageCros.enabled)
        {
            FadeAndOf(ImageCros);
        }

        // Holes whose treasure was taken stay open.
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
        isDiged = false;

        if (Treasure)
        {
            Treasure.Swamp();
        }
    }

    /// <summary>
    /// Fades to transparent over 1 s after a 1.5 s delay, then disables the image and restores full
    /// alpha so it shows opaque when enabled again.
    /// </summary>
    private void FadeAndOf(Image img)
    {
        Color c = img.color;
        c.a = 0;
        img.DOColor(c, 1f).OnComplete(delegate () { img.enabled = false; c.a = 1; img.color = c; }).SetDelay(1.5f);
    }
	
	private void FadeAndOf(SpriteRenderer img)
	{
		Color c = img.color;
		c.a = 0;
		img.DOColor(c, 1f).OnComplete(delegate () { img.enabled = false; c.a = 1; img.color = c; }).SetDelay(1.5f);
	}

    /// <summary>
    /// Type 0 means no treasure. Otherwise the prefab is turned clockwise rotation times, and the
    /// builder links it to every cell its shape covers, offset from this cell.
    /// </summary>
    public void SetTreasure(int type, int rotation)
    {
        if (type != 0)
        {
            GameObject treasureObject = Instantiate(lvl.GC.PrefabTreasure[type]);
            TreasureController2 treasure = treasureObject.GetComponent<TreasureController2>();
            treasure.transform.SetParent(transform);
            for (int i = 0; i < rotation; i++)
            {
                treasure.RotateClockwise();
            }
            List<Index> selectedIndex = treasure.GetSelectedIndex();
            lvl.TakePlaceTreasure(Index, selectedIndex, treasure);
            treasure.transform.localPosition = Vector3.zero;
        }
    }
    public void SetStone(int type, int rotation)
    {
        if (type != 0)
        {
            GameObject stoneObject = Instantiate(lvl.GC.PrefabStone[type]);
            StoneController2 stone = stoneObject.GetComponent<StoneController2>();
            // The stone is parented to the board rather than to this cell and sits at this cell's
            // position with z -0.0125.
            stone.transform.SetParent(transform.parent);
            for (int i = 0; i < rotation; i++)
            {
                stone.RotateClockwise();
            }

            List<Index> selectedIndex = stone.GetSelectedIndex();
            lvl.TakePlaceStone(Index, selectedIndex, stone);
            stone.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -0.0125f);
        }
    }

    /// <summary>
    /// Unless the cell is marked, shows the cross from 1 s to 3 s after the call.
    /// </summary>
    public void ShowHintsDig()
    {
        if (isMarked) return;
        DOVirtual.DelayedCall(1, delegate ()
        {
            ImageCros.enabled = true;
        });
        DOVirtual.DelayedCall(3, delegate ()
        {
            ImageCros.enabled = false;
        });
    }
}
