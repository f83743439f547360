/*
 * While the game is Playing, copies the player's x position onto this object every frame and
 * leaves y and z unchanged. Otherwise the object stays where it was.
 */
using UnityEngine;

public class PlayerEffectController : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.playerController || GameManager.Instance.gameState != GameState.Playing)
            return;
        Vector3 playerPos = GameManager.Instance.playerController.transform.position;
        transform.position = new Vector3(
            playerPos.x, transform.position.y, transform.position.z);
    }
}
