/*
 * Sets the Rigidbody2D's x velocity to scrollSpeed every frame, overriding other velocity changes,
 * and zeroes it once the game state is GameOver.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour
{
    Rigidbody2D rb2d;
    public float scrollSpeed = 2f;


    void Start()
    {
        // get reference to particular components
        rb2d = GetComponent<Rigidbody2D>();
    }


    void Update()
    {
        // stop scrolling if game is over
        if (GameManager.Instance.gameState == GameState.GameOver)
        {
            rb2d.velocity = Vector2.zero;
            return;
        }

        // define constant velocity
        rb2d.velocity = new Vector2(scrollSpeed, 0);
    }
}
