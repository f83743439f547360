/*
 * Routes the on-screen touch buttons to the player and game managers, and hides, shows and
 * animates those buttons. Press callbacks forward to PlayerController.Instance only while the
 * player isn't control-locked and the UI isn't busy. Release callbacks go through unconditionally,
 * so a held direction is always let go. Show and Hide both start by releasing every button through
 * Reset. Hide then shrinks the panel to zero scale instead of deactivating it. Attack cooldowns
 * live on a CoolDownButton component that each attack button carries.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerButtonController : MonoBehaviour
{
    public ETCButton ButtonAttack1, ButtonAttack2, ButtonInteract, ButtonLeft, ButtonRight, ButtonJump;
    public RectTransform ButtonLeftBG, ButtonRightBG ,ButtonA1BG, ButtonA2BG, ButtonJumpBG;
    public RectTransform PackPassiveChar;
    public PackPassiveUI PackPassiveWea1;
    public PackPassiveUI PackPassiveWea2;
    public ButtonBase ButtonPause, ButtonInGameDebug;

    [SerializeField] GameObject CoinGroup, TicketGroup, CandyGroup;

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset.
    /// The ButtonLeft check returns early while the button references are still unassigned. At
    /// runtime it releases every input so no movement stays latched.
    /// </summary>
    public void Reset()
    {
        if (!ButtonLeft)
        {
            return;
        }

        OnButtonLeftUp();
        OnButtonRightUp();
        OnButtonJumpUp();
        OnButtonInterractUp();
        OnButtonAttack1Up();
        OnButtonAttack2Up();
    }

    public void Show()
    {
        if (gameObject.activeSelf == false)
            gameObject.SetActive(true);
        Reset();
        // Everything is enabled first, then the mode-specific calls below switch individual
        // controls back off. The order matters: reversing it would re-enable the controls the
        // tutorial hides.
        ShowControls();
        transform.localScale = Vector3.one;

        if (GameManager.Instance.gameMode.Equals(GameMode.Tutorial))
        {
            ShowAttack2Controller(false);
            ShowAttack1Controller(false);
            ShowJumpController(false);
            ShowMoveController();
            ButtonPause.gameObject.SetActive(false);
            CoinGroup.SetActive(false);
        }
        else
        {
            ShowAttack2Controller();
            ShowAttack1Controller();
            ShowJumpController();
            ShowMoveController();
            ButtonPause.gameObject.SetActive(true);
            CoinGroup.SetActive(true);
        }
    }

    #region CLICK CALLBACK

    /// <summary>
    /// The lock and busy checks gate only presses. The matching Up callbacks skip them so a press
    /// that started before a lock can still be released.
    /// </summary>
    public void OnButtonLeftClicked()
    {
        if (PlayerController.Instance.IsLockControl == true || GameManager.Instance.IsUIBusy)
        {
            Debug.LogFormat("Slot 1 || LockControl? {0}  ||  UIBusy? {1}",
                PlayerController.Instance.IsLockControl, GameManager.Instance.IsUIBusy);
            return;
        }
        PlayerController.Instance.ButtonLeftOnDown();
    }

    public void OnButtonRightClicked()
    {
        if (PlayerController.Instance.IsLockControl == true || GameManager.Instance.IsUIBusy)
        {
            Debug.LogFormat("Slot 1 || LockControl? {0}  ||  UIBusy? {1}",
                PlayerController.Instance.IsLockControl, GameManager.Instance.IsUIBusy);
            return;
        }
        PlayerController.Instance.ButtonRightOnDown();
    }

    public void OnButtonAttack1Clicked()
    {
        if (PlayerController.Instance.IsLockControl == true || GameManager.Instance.IsUIBusy)
            return;
        PlayerController.Instance.DoAttack1();
    }

    public void OnButtonAttack2Clicked()
    {
        if (PlayerController.Instance.IsLockControl == true || GameManager.Instance.IsUIBusy)
            return;
        PlayerController.Instance.DoAttack2();
    }

    public void OnButtonInterractClicked()
    {
    }

    public void OnButtonJumpClicked()
    {
        if (PlayerController.Instance.IsLockControl == true || GameManager.Instance.IsUIBusy)
            return;
        PlayerController.Instance.ButtonJumpOnDown();
    }

    #endregion CLICK CALLBACK

    #region UP CALLBACK

    public void OnButtonLeftUp()
    {
        if (PlayerController.Instance == null)
        {
            Debug.Log ("____ null player  ");
            return;
        }
        PlayerController.Instance.ButtonLeftUp();
    }

    public void OnButtonRightUp()
    {
        if (PlayerController.Instance == null)
            return;
        PlayerController.Instance.ButtonRightUp();
    }

    public void OnButtonAttack1Up()
    {
    }

    public void OnButtonAttack2Up()
    {
    }

    public void OnButtonInterractUp()
    {
    }

    public void OnButtonJumpUp()
    {
    }

    #endregion UP CALLBACK

    #region MENU

    public void OnButtonPauseClicked()
    {
        if (GameManager.Instance.IsUIBusy)
        {
            return;
        }
        // DelayClick runs before Pause, matching the other busy-guarded menu paths.
        GameManager.Instance.DelayClick();
        GameManager.Instance.Pause();
    }

    public void OnButtonDebugClicked()
    {
    }

    #endregion MENU

    public void StartButtonAttack1CoolDown(float cooldownTime)
    {
        ButtonAttack1.GetComponent<CoolDownButton>().StartCoolDown(cooldownTime);
    }

    /// <summary>
    /// Reads the flag straight off the CoolDownButton on the attack button, which
    /// StartButtonAttack1CoolDown sets through StartCoolDown.
    /// </summary>
    public bool IsSlot1CoolDown()
    {
        return ButtonAttack1.GetComponent<CoolDownButton>()._isInCooldown;
    }

    public bool IsSlot2CoolDown()
    {
        return ButtonAttack2.GetComponent<CoolDownButton>()._isInCooldown;
    }

    public void StartButtonAttack2CoolDown(float cooldownTime)
    {
        ButtonAttack2.GetComponent<CoolDownButton>().StartCoolDown(cooldownTime);
    }

    public void ShowMoveController(bool show = true)
    {
        ButtonLeft.gameObject.SetActive(show);
        ButtonRight.gameObject.SetActive(show);
    }

    public void ShowAttack1Controller(bool show = true)
    {
        ButtonAttack1.gameObject.SetActive(show);
    }

    public void ShowAttack2Controller(bool show = true)
    {
        ButtonAttack2.gameObject.SetActive(show);
    }

    public void ShowJumpController(bool show = true)
    {
        ButtonJump.gameObject.SetActive(show);
    }

    public void HideControls()
    {
        ButtonAttack1.gameObject.SetActive(false);
        ButtonAttack2.gameObject.SetActive(false);
        ButtonJump.gameObject.SetActive(false);

        ButtonLeft.gameObject.SetActive(false);
        ButtonRight.gameObject.SetActive(false);
    }

    public void ShowControls()
    {
        ButtonAttack1.gameObject.SetActive(true);
        ButtonAttack2.gameObject.SetActive(true);
        ButtonJump.gameObject.SetActive(true);

        ButtonLeft.gameObject.SetActive(true);
        ButtonRight.gameObject.SetActive(true);
    }

    /// <summary>
    /// Pulses the first child Image of btn by tweening its _TintColor alpha, then calls itself
    /// again every 0.5 s with countdown one higher. For times = 4 the alpha runs 0.4, 0.1, 0.4,
    /// 0.1, and the call with countdown 4 clears the material and stops. With times = 0 the first
    /// pulse still plays before it clears.
    /// </summary>
    public void FlickerButton(ETCButton btn, int times, int countdown = 0)
    {
        if (btn.transform.childCount == 0)
            return;

        var img = btn.transform.GetChild(0);
        var sprite = img.GetComponent<Image>();
        if (countdown == 0)
        {
            // Each flicker sequence gets its own copy of the glow material, so the tint tween
            // never changes the shared prefab-cache asset. Later steps keep reusing this copy
            // until it is cleared.
            sprite.material = Instantiate(Global.Instance.PrefabCache.GlowMaterial);
        }
        else if (countdown >= times)
        {
            sprite.material.DOKill();
            Destroy(sprite.material);
            sprite.material = null;
            return;
        }

        sprite.material.DOColor(countdown % 2 != 0 ?
            new Color(1f, 1f, 1f, 0.1f) :
            new Color(1f, 1f, 1f, 0.4f), "_TintColor", 0.5f);

        DOVirtual.DelayedCall(0.5f, () =>
        {
            FlickerButton(btn, times, countdown += 1);
        });
    }

    public void Hide()
    {
        Reset();
        // Zero scale keeps the GameObject active, so Show only needs SetActive when something else
        // disabled it.
        transform.localScale = Vector3.zero;
    }
}
