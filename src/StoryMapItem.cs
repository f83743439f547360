/*
 * The base for story-map buttons. Two groups show the lock state, and that state decides whether
 * the main button can be clicked. A selected item becomes the parent of the player's character
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class StoryMapItem : MonoBehaviour
{
    [SerializeField] protected Button mainButton;
    [SerializeField] GameObject lockGroup;
    [SerializeField] protected GameObject unLockedGroup;

    public bool Unlocked
    {
        get
        {
            // The value follows whatever group activation UpdateLockStatus set last.
            return unLockedGroup.activeSelf;
        }
    }

    public virtual void UpdateLockStatus(bool locked)
    {
        mainButton.interactable = false;
        // Listeners are cleared first so repeated calls never stack OnClicked; a locked item ends
        // up disabled with no listener.
        mainButton.onClick.RemoveAllListeners();
        lockGroup.SetActive(locked);
        unLockedGroup.SetActive(!locked);

        if (!locked)
        {
            mainButton.interactable = true;
            mainButton.onClick.AddListener(OnClicked);
        }
    }

    public virtual void SetSelected(Transform currentCharacter)
    {
        currentCharacter.SetParent(unLockedGroup.transform);
        // As last sibling the character draws above the group's other children, and resetting
        // position and scale drops any offset from its previous parent.
        currentCharacter.SetAsLastSibling();
        currentCharacter.localPosition = Vector3.zero;
        currentCharacter.localScale = Vector3.one;
    }

    // when click button
    public virtual void OnClicked()
    {
        Global.Instance.SetGameMode(GameMode.NormalMode);       
    }

    public virtual void SetReferenceObject(GameObject mainBtn, GameObject lockGr, GameObject unlockGr)
    {
        mainButton = mainBtn.GetComponent<Button>();
        this.lockGroup = lockGr;
        this.unLockedGroup = unlockGr;
    }
}
