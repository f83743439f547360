/*
 * Extends an arm sprite and slides a hand along it frame by frame, then retracts both and hides
 * them. DoAttack starts the cycle after a delay. EndAttack switches to retraction, and
 * Attackplayer hides the arm on the next frame. CheckNonAttack reports idle only in State.none, so
 * it stays false from the moment DoAttack is called, including the delay.
 */
using UnityEngine;
using DG.Tweening;

public class E50Arm : MonoBehaviour
{
    [SerializeField] private E50Hand hand;
    [SerializeField] private SpriteRenderer arm;
    private float scaleArm = 0.5f;
    private float timeAttack;
    private Vector3 moveHand;
    private Vector3 moveHandNotAttack;
    [SerializeField] private Transform startHandPos;
    [SerializeField] private Transform endHandPos;
    private State state;
    private int dir = -1;

    private float numSpeed = 1f;
    private float numNoAttack = 0.8f;

    private void Start()
    {
        state = State.none;
        hand.gameObject.SetActive(false);
        arm.gameObject.SetActive(false);
        // The hand's per-frame step is the start-to-end distance split over 9/numSpeed steps,
        // matching the arm growing toward length 9. With numSpeed 1, each step is one ninth of the
        // distance. The x part is absolute because Update applies dir.
        moveHand.x = Mathf.Abs(startHandPos.position.x - endHandPos.position.x) / (9/numSpeed);
        moveHand.y = (startHandPos.position.y - endHandPos.position.y) / (9 / numSpeed);
        // Retraction uses numNoAttack, so with 0.8 each step is 0.8/9 of the distance and the hand
        // returns more slowly.
        moveHandNotAttack.y = (startHandPos.position.y - endHandPos.position.y) / (9 / numNoAttack);
        moveHandNotAttack.x = Mathf.Abs(startHandPos.position.x - endHandPos.position.x) / (9 / numNoAttack);
    }

    private void Update()
    {
        if (state == State.attacking)
        {
            // Steps count frames, not Time.deltaTime. With numSpeed 1, scaleArm goes 1.5, 2.5 and
            // so on to 9.5, so the arm extends on eight frames and switches to endAttack on the
            // ninth.
            scaleArm += numSpeed;
            if (scaleArm < 9)
            {
                arm.size += Vector2.right * numSpeed;
                hand.transform.position += Vector3.right * dir * moveHand.x + Vector3.down * moveHand.y;
            }
            else
            {
                state = State.endAttack;
            }
        }

        if (state == State.endAttack)
        {
            // Shrinks by 0.8 per frame until scaleArm reaches 1 or less, moving the hand back
            // opposite dir, then hides everything.
            if (scaleArm > 1)
            {
                scaleArm -= numNoAttack;
                arm.size -= Vector2.right * numNoAttack;
                hand.transform.position += Vector3.right * dir * (-1f) * moveHandNotAttack.x + Vector3.up * moveHandNotAttack.y;
            }
            else
            {
                hand.gameObject.SetActive(false);
                arm.gameObject.SetActive(false);
                state = State.none;
            }
        }

        if (state == State.attackPlayer)
        {
            hand.gameObject.SetActive(false);
            arm.gameObject.SetActive(false);
            state = State.none;
        }
    }

    public void DoAttack(float delay = 0, int direction = -1)
    {
        dir = direction;
        var scale = Vector3.one;
        // dir -1 gives x scale 1 and dir 1 gives -1, mirroring the whole arm toward the attack
        // side.
        scale.x = -1 * dir;
        transform.localScale = scale;
        state = State.delayattack;
        // The true argument makes the delay ignore Time.timeScale. The callback resets the hand,
        // the width and scaleArm to 0.5 together so Update's counting starts from a consistent
        // state.
        DOVirtual.DelayedCall(delay, delegate
        {
            hand.transform.position = startHandPos.position;

            arm.size = Vector2.right * 0.5f + Vector2.up * 0.31f;
            hand.gameObject.SetActive(true);
            arm.gameObject.SetActive(true);
            state = State.attacking;
            scaleArm = 0.5f;
            return;
        }, true);
    }

    public void EndAttack()
    {
        state = State.endAttack;
    }

    public void Attackplayer()
    {
        state = State.attackPlayer;
    }

    public bool CheckNonAttack()
    {
        if (state == State.none)
            return true;
        return false;
    }

    private enum State
    {
        none, delayattack, attacking, endAttack, attackPlayer
    }
}
