/*
 * Scrolls a sprite opposite to a target's horizontal velocity and wraps it by one sprite width.
 * Start clones this GameObject and removes ScrollBackground from the clone, so the clone never
 * clones itself. It parents the clone one width to the right, so the pair moves together and
 * covers the gap.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ScrollBackground : MonoBehaviour
{
    private float initPos;
    public float speed;
    public Rigidbody2D target;

    void Start()
    {
        initPos = this.transform.localPosition.x;

        GameObject clone = Instantiate(this.gameObject) as GameObject;
        Destroy(clone.GetComponent<ScrollBackground>());
        clone.transform.SetParent(this.transform);
        clone.transform.localPosition = new Vector3(getWidth(), 0f, 0f);
    }

    void FixedUpdate()
    {
        // Scroll speed scales with the target's x velocity, so a stationary target stops the
        // scrolling; inside FixedUpdate, Time.deltaTime returns the fixed timestep.
        float direction = target.velocity.x;
        transform.Translate(new Vector3(-speed * direction, 0f, 0f) * Time.deltaTime);

        float width = getWidth();

        // Moving right, the tile shifts back one width once it has travelled more than a width
        // left of its start; otherwise it shifts whenever it lies right of its start.
        if (direction > 0)
        {
            if (initPos - transform.localPosition.x > width)
            {
                transform.Translate(new Vector3(width, 0f, 0f));
            }
        }
        else
        {
            if (initPos - transform.localPosition.x < 0)
            {
                transform.Translate(new Vector3(-width, 0f, 0f));
            }
        }
    }

    private float getWidth()
    {
        return GetComponent<SpriteRenderer>().bounds.size.x;
    }
}
