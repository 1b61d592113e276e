using UnityEngine;

/// <summary>
/// Probes around the player: level geometry (tagged Ground) right under the feet, and ground or
/// another solid collider in the space where PlayerController spawns a spear on each side. The
/// player's own colliders and any trigger never count.
/// </summary>
public class CollisionAnalysis : MonoBehaviour {

    // The spear spawn offsets of PlayerController's throws.
    private static readonly Vector2 left = new Vector2(-.9375f, -.125f);
    private static readonly Vector2 right = new Vector2(.9375f, -.125f);
    private static readonly Vector2 up = new Vector2(0, 1);
    private static readonly Vector2 down = new Vector2(0, -1.1f);
    private static readonly Vector2 spearSpace = new Vector2(.5f, .5f);

    public bool IsGroundDown()
    {
        // A thin strip under the feet, a little narrower than the body so that a wall it leans on
        // is not taken for a floor.
        Bounds feet = GetComponent<PolygonCollider2D>().bounds;
        return Probe(new Vector2(feet.center.x, feet.min.y - .05f), new Vector2(feet.size.x - .1f, .1f), true);
    }

    public bool IsGroundUp() { return Probe((Vector2)transform.position + up, spearSpace, true); }
    public bool IsGroundLeft() { return Probe((Vector2)transform.position + left, spearSpace, true); }
    public bool IsGroundRight() { return Probe((Vector2)transform.position + right, spearSpace, true); }
    public bool IsDownOccupied() { return Probe((Vector2)transform.position + down, spearSpace, false); }
    public bool IsUpOccupied() { return Probe((Vector2)transform.position + up, spearSpace, false); }
    public bool IsLeftOccupied() { return Probe((Vector2)transform.position + left, spearSpace, false); }
    public bool IsRightOccupied() { return Probe((Vector2)transform.position + right, spearSpace, false); }

    /// <summary>
    /// Whether another object's solid collider overlaps the box: ground when ground is asked for,
    /// anything but ground otherwise.
    /// </summary>
    private bool Probe(Vector2 point, Vector2 size, bool ground)
    {
        foreach (Collider2D other in Physics2D.OverlapBoxAll(point, size, 0))
        {
            if (other.gameObject != gameObject && !other.isTrigger && (other.tag == "Ground") == ground) { return true; }
        }
        return false;
    }
}
