/*
 * Fits a 2D box collider over the ad banner. It converts the banner's pixel size to world units,
 * enlarges it by a margin, offsets it inward from the anchor and moves the object to the anchor's
 * world position.
 */
using UnityEngine;

namespace FenveFen
{
  [RequireComponent(typeof(BoxCollider2D))]
  public class BannerPannelCollider : BannerListener
  {
    private BoxCollider2D collider2d;
    private Transform tr;
    public float margin = 0.2f;

    private void Awake()
    {
      collider2d = gameObject.GetComponent<BoxCollider2D>();
      tr = transform;
    }

    protected override void BannerUpdated(Vector2 sz, Vector2 anchor)
    {
      if (ManagerGoogle.Instance != null && collider2d != null)
      {
        Vector2 size = Vector2.zero;
        Vector2 adbanner = Vector2.zero;

        var cam = Camera.main;
        if (cam == null)
          cam = Object.FindObjectOfType<Camera>();

        if (cam != null)
        {
          // ScreenToWorldPoint maps positions, not lengths, so world size is the difference of two
          // converted points; without a camera, size and position stay zero.
          Vector2 psz = cam.ScreenToWorldPoint(sz);
          Vector2 zpsz = cam.ScreenToWorldPoint(Vector2.zero);
          size = psz - zpsz;

          adbanner = new Vector2(Screen.width * anchor.x, Screen.height * anchor.y);
          adbanner = cam.ScreenToWorldPoint(adbanner);
        }

        Vector2 offset = size * 0.5f;

        size.x += size.y * margin;
        size.y += size.y * margin;

        collider2d.size = size;

        // Offset is scaled by 1-2a: a bottom anchor shifts the box up by half its height, a top
        // anchor down, a centre anchor not at all.
        anchor *= -2.0f;

        offset.x *= (anchor.x + 1.0f);
        offset.y *= (anchor.y + 1.0f);

        collider2d.offset = offset;
        tr.position = adbanner;
      }
    }
  }
}
