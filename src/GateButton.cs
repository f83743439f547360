/*
 * Pulses its own scale, and while the game is playing, sends the player to the parent LevelGate
 * when a click or touch lands inside this object's 2D collider.
 */
using DG.Tweening;
using UnityEngine;

public class GateButton : MonoBehaviour
{
    void Start()
    {
        transform.DOScale(1.2f, 0.3f).SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {

        if (PlayerController.Instance == null || GameManager.Instance.gameState != GameState.Playing)
        {
            return;
        }

        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }

        Vector2 touchPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
        if (GetComponent<Collider2D>().OverlapPoint(touchPoint))
        {
            PlayerController.Instance.GoGate(transform.parent.GetComponent<LevelGate>());
        }
    }
}
