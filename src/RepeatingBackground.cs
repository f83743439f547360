/*
 * Loops a background tile. Once its local x goes left of minus its BoxCollider2D width, it jumps
 * right by twice that width, which suits two equal tiles placed side by side.
 */
using UnityEngine;

public class RepeatingBackground : MonoBehaviour
{
    BoxCollider2D groundCollider;
    float groundHorizontalLength;

    public RepeatingBackground() {

    }

    void Awake ()
    {
        // get the length of the horizontal bound so we know when to move it
        groundCollider = GetComponent<BoxCollider2D>();
        // Requires a BoxCollider2D; with width 10, a tile at x -10.1 moves to 9.9, behind its
        // partner.
        groundHorizontalLength = groundCollider.size.x;
    }

    void Update ()
    {
        // if the current position is less than -repeatWidth
        if (transform.localPosition.x < -groundHorizontalLength)
        {
            //Reposition the backgrounds
            RepositionBackground();
        }
    }

    private void RepositionBackground()
    {
        // get the new position that needs to be moved
        Vector2 groundOffset = new Vector2 (groundHorizontalLength * 2f, 0);

        // move it
        transform.localPosition = (Vector2)transform.localPosition + groundOffset;
    }
}
