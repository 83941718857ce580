/*
 * One cell of the dig board. It tracks whether the cell is marked, dug, covered, under a stone or
 * holding part of a treasure, and it swaps its box, cross and hole images as those states change.
 * Mark (which spends a player shovel) or PiratMark places the cross. Dig later uses up that mark:
 * it cancels if something interferes, breaks a covering stone, or opens the hole and reports to
 * the treasure. Swamp clears the marks and dug state so cells can be dug again. SetTreasure and
 * SetStone spawn multi-cell pieces that LevelBuilder3 then links to every cell they cover.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HoleController3 : MonoBehaviour
{
    public Transform AnimatedChild;

    public SpriteRenderer ImageCros;

    public SkeletonAnimation ShovelMark;

    public Image Box;

    public Image Hole;

    public Image HoleWithTreasure;

    public ParticleSystem Shiny;

    public ParticleSystem ParticleDig;

    public ParticleSystem SandWind;

    public TreasureController3 Treasure;

    public StoneController3 Stone;

    public bool UnderStone;

    public Index Index;

    public LevelBuilder3 lvl;

    private bool isMarked;

    /// <summary>
    /// This is a counter rather than a flag, so overlapping interfering objects each take and
    /// release their own slot. CanMark treats any non-zero value as blocked, while Dig checks only
    /// for values above zero.
    /// </summary>
    private int countInterfereOnMe;

    private Sequence fadeSequence;

    private bool extractedTreasure;

    private bool covered;

    private bool isDiged;

    /// <summary>
    /// This is true only when the cell is uncovered, its treasure is not yet extracted, it is
    /// unmarked, nothing interferes and the object is active in the hierarchy.
    /// LevelBuilder3.GetCanMarkHole uses it to choose the pirate's targets.
    /// </summary>
    public bool CanMark
    {
        get
        {
            bool result;
            if (this.covered || this.extractedTreasure || this.isMarked || this.countInterfereOnMe != 0 || !base.gameObject.activeInHierarchy)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }

    /// <summary>
    /// This is the same test as CanMark without the interference check, so cells that are blocked
    /// for now still count. LevelBuilder3.CanDigHole counts cells with this.
    /// </summary>
    public bool CanMarkSometime
    {
        get
        {
            bool result;
            if (this.covered || this.extractedTreasure || this.isMarked || !base.gameObject.activeInHierarchy)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }

    /// <summary>
    /// A dug cell keeps isMarked set until Swamp runs, so isDiged is what hides it here once it has
    /// been dug.
    /// </summary>
    public bool IsMarked
    {
        get
        {
            return this.isMarked && !this.isDiged;
        }
    }

    public bool IsCover
    {
        get
        {
            return this.covered;
        }
    }

    /// <summary>
    /// Covering fades out any cross and drops the mark. UncoverHole only clears the flag, so the
    /// cross does not return.
    /// </summary>
    public void CoverHole()
    {
        this.covered = true;
        this.FadeAndOf(this.ImageCros);
        this.isMarked = false;
    }

    public void UncoverHole()
    {
        this.covered = false;
    }

    public void TackePlaceInterfere()
    {
        this.countInterfereOnMe++;
    }

    public void ReleasePlaceInterfere()
    {
        this.countInterfereOnMe--;
    }

    /// <summary>
    /// UnderStone is cleared when the stone reference compares equal to null, which includes a
    /// destroyed stone in Unity, so a later Dig does not try to break it. A shovel is spent only
    /// when the mark actually lands, and with zero shovels nothing changes.
    /// </summary>
    public void Mark()
    {
        if (this.Stone == null)
        {
            this.UnderStone = false;
        }
        if (!this.covered && !this.extractedTreasure && !this.isMarked && GameController3.instance.ShovelCount != 0 && this.countInterfereOnMe == 0)
        {
            this.ImageCros.enabled = true;
            this.isMarked = true;
            GameController3.instance.Use1Shovel();
        }
    }

    /// <summary>
    /// This uses the same conditions as Mark, but it neither checks nor spends player shovels.
    /// Pirate3 keeps its own count instead.
    /// </summary>
    public void PiratMark()
    {
        if (this.Stone == null)
        {
            this.UnderStone = false;
        }
        if (!this.covered && !this.extractedTreasure && !this.isMarked && this.countInterfereOnMe == 0)
        {
            this.ImageCros.enabled = true;
            this.isMarked = true;
        }
    }

    /// <summary>
    /// StoneController3 calls this once for each cell the stone covered, so the sound plays once
    /// per cell.
    /// </summary>
    internal void ExtractStone()
    {
        this.UnderStone = false;
        AudioController.PlaySound("Explode Chain of Box");
    }

    /// <summary>
    /// Setting extractedTreasure makes CanMark and CanMarkSometime false from then on, and it stops
    /// Swamp from fading this cell's open hole.
    /// </summary>
    public void ExtractTreasure(bool enableHole)
    {
        this.extractedTreasure = true;
        this.Shiny.Stop();
        this.Treasure = null;
    }

    /// <summary>
    /// This acts only on a marked, undug cell whose hole images are still hidden. The branches are
    /// checked in order: interference cancels the mark, a covering stone crumbles and the mark is
    /// cleared so the cell can be marked again, and otherwise the hole opens and the treasure is
    /// told. For a two-cell coin on A and B, digging A counts 1 and digging B reaches 2, so the
    /// coin is dug up.
    /// </summary>
    public void Dig(bool isDjiDig)
    {
        if (this.isMarked && !this.isDiged && !this.Hole.enabled && !this.HoleWithTreasure.enabled)
        {
            this.ImageCros.enabled = false;
            if (this.countInterfereOnMe > 0)
            {
                this.isMarked = false;
            }
            else if (this.UnderStone && Stone)
            {
                this.Stone.ExtractStone(false);
                this.isMarked = false;
            }
            else
            {
                this.isDiged = true;
                this.ImageCros.enabled = false;
                this.FadeAndOf(this.Box);
                AudioController.PlaySound("Explode Box");
                this.Hole.enabled = true;
                this.ParticleDig.Play(true);
                if (this.Treasure)
                {
                    this.Treasure.Dig(this, isDjiDig);
                }
            }
        }
    }

    /// <summary>
    /// This schedules the parameterless Swamp by name. It returns the particle duration plus start
    /// lifetime, and LevelBuilder3 adds that value to its wave delay.
    /// </summary>
    public float Swamp(float delay)
    {
        base.Invoke("Swamp", delay);
        return this.SandWind.duration + this.SandWind.startLifetime;
    }

    /// <summary>
    /// This fades the cross, an open hole whose treasure is still there, and the treasure hole. It
    /// then clears the mark and dug state and resets the treasure's progress, so a partly dug piece
    /// must be dug again from its first cell.
    /// </summary>
    public void Swamp()
    {
        this.SandWind.Play();
        if (this.ImageCros.enabled)
        {
            this.FadeAndOf(this.ImageCros);
        }
        if (this.Hole.enabled && !this.extractedTreasure)
        {
            this.FadeAndOf(this.Hole);
        }
        if (HoleWithTreasure.enabled)
        {
            Shiny.Stop();
            this.FadeAndOf(HoleWithTreasure);
        }
        this.isMarked = false;
        this.isDiged = false;
        if (this.Treasure)
        {
            this.Treasure.Swamp();
        }
    }

    /// <summary>
    /// The alpha tweens to zero, then the image is disabled and its alpha restored to one, so
    /// re-enabling it later shows it fully opaque.
    /// </summary>
    private void FadeAndOf(Image img)
    {
        Color c = img.color;
        c.a = 0f;
        img.DOColor(c, 0.2f).OnComplete(delegate
        {
            img.enabled = false;
            c.a = 1f;
            img.color = c;
        });
    }

    /// <summary>
    /// This waits 1.5 s, then fades over 1 s, and ends with the same disable-and-restore step as
    /// the Image version.
    /// </summary>
    private void FadeAndOf(SpriteRenderer img)
    {
        Color c = img.color;
        c.a = 0f;
        img.DOColor(c, 1f).OnComplete(delegate
        {
            img.enabled = false;
            c.a = 1f;
            img.color = c;
        }).SetDelay(1.5f);
    }

    /// <summary>
    /// Type 0 means no treasure. The piece is parented to this cell and turned one quarter per
    /// rotation step, and its occupied offsets around this cell's Index are registered. The local
    /// position is zeroed last so the piece sits centred on this cell.
    /// </summary>
    public void SetTreasure(int type, int rotation)
    {
        if (type != 0)
        {
            TreasureController3 treasure = UnityEngine.Object.Instantiate<GameObject>(this.lvl.GC.PrefabTreasure[type]).GetComponent<TreasureController3>();
            treasure.transform.SetParent(base.transform);
            for (int i = 0; i < rotation; i++)
            {
                treasure.RotateClockwise();
            }
            List<Index> selectedIndex = treasure.GetSelectedIndex();
            this.lvl.TakePlaceTreasure(this.Index, selectedIndex, treasure);
            treasure.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// The stone is parented under AnimatedChild rather than the cell. It is then placed in world
    /// space at this cell's x and y with a fixed z.
    /// </summary>
    public void SetStone(int type, int rotation)
    {
        if (type != 0)
        {
            StoneController3 stone = UnityEngine.Object.Instantiate<GameObject>(this.lvl.GC.PrefabStone[type]).GetComponent<StoneController3>();
            stone.transform.SetParent(this.AnimatedChild);
            for (int i = 0; i < rotation; i++)
            {
                stone.RotateClockwise();
            }
            List<Index> selectedIndex = stone.GetSelectedIndex();
            this.lvl.TakePlaceStone(this.Index, selectedIndex, stone);
            stone.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, -0.0125f);
        }
    }

    /// <summary>
    /// Unless the cell is marked, this shows the cross from 1 s to 3 s. The true argument makes
    /// both timers ignore Unity's time scale.
    /// </summary>
    public void ShowHintsDig()
    {
        if (this.isMarked)
        {
            return;
        }
        DOVirtual.DelayedCall(1f, delegate
        {
            ImageCros.enabled = true;
        }, true);
        DOVirtual.DelayedCall(3f, delegate
        {
            ImageCros.enabled = false;
        }, true);
    }

    /// <summary>
    /// The animation start is staggered by distance from x = 4. For example, a cell at x = 1 starts
    /// Waving at normalized time 3/7, about 0.43.
    /// </summary>
    private void Start()
    {
        DOVirtual.DelayedCall(0.02f, () =>
        {
            this.gameObject.GetComponent<Animator>().Play("Waving", 0, Mathf.Abs(base.transform.position.x - 4f) / 7f);
        }, true);
    }
}
