/*
 * Acts as a tutorial trigger: when the character touches it, it unlocks one control on the
 * on-screen buttons, flashes that button and returns itself to the pool. The two attack tutorials
 * also turn the weapon slot on or off and release seven effect objects at the board.
 */
using System;
using UnityEngine;

public class TutorialBoard : MonoBehaviour
{
    public TutorialType type;

    [SerializeField] private GameObject CollectEFPrefab;

    private bool _activated;

    private void OnEnable()
    {
        _activated = false;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    private void ActiveController()
    {
        if (_activated)
        {
            return;
        }

        _activated = true;

        // Only these three tutorial types are handled; any other type throws.
        switch (type)
        {
            case TutorialType.Attack1:
                GameManager.Instance.ButtonController.ShowAttack1Controller(true);
                PlayerController.Instance._weaponController.ShowSlot(true);
                if (CollectEFPrefab)
                {
                    // Each effect is placed at the board's world position and then parented to the
                    // board's parent, which keeps that world position and leaves the effects in
                    // place after the board is recycled.
                    for (int i = 0; i < 7; i++)
                    {
                        GameObject efObj = Instantiate(CollectEFPrefab);
                        efObj.transform.position = transform.position;
                        efObj.transform.parent = transform.parent;
                    }
                }

                FlickerAtkButton(1);
                break;
            case TutorialType.Attack2:
                GameManager.Instance.ButtonController.ShowAttack2Controller(true);
                // The second attack tutorial hides the weapon slot that the first attack tutorial
                // showed.
                PlayerController.Instance._weaponController.ShowSlot(false);
                if (CollectEFPrefab)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        GameObject efObj = Instantiate(CollectEFPrefab);
                        efObj.transform.position = transform.position;
                        efObj.transform.parent = transform.parent;
                    }
                }

                FlickerAtkButton(2);
                break;
            case TutorialType.Jump:
                GameManager.Instance.ButtonController.ShowJumpController(true);
                FlickerAtkButton(0);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Runs only after the controls are enabled, and returns the board to the object pool.
        gameObject.Recycle();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("Character"))
        {
            return;
        }

        ActiveController();
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("Character"))
        {
            return;
        }

        ActiveController();
    }

    /// <summary>
    /// Maps kind 0, 1 and 2 to the jump, first attack and second attack buttons, passing 5 for jump
    /// and 7 for the attacks to FlickerButton; any other kind does nothing.
    /// </summary>
    void FlickerAtkButton(int kind)
    {
        PlayerButtonController con = GameManager.Instance.ButtonController;
        switch (kind)
        {
            case 0:
                con.FlickerButton(con.ButtonJump, 5);
                break;
            case 1:
                con.FlickerButton(con.ButtonAttack1, 7);
                break;
            case 2:
                con.FlickerButton(con.ButtonAttack2, 7);
                break;
        }
    }
}
