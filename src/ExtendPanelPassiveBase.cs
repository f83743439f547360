/*
 * Base for passive extend panels, with empty Show, Hide and filtering hooks. ShowListPassive runs
 * DontShowListPassiveUnderLevel, and passiveM fetches the PassiveManager singleton on each access.
 */
using UnityEngine;

public class ExtendPanelPassiveBase : MonoBehaviour
{
    protected PassiveManager passiveM => Singleton<PassiveManager>.Instance;

    protected virtual void ShowListPassive()
    {
        DontShowListPassiveUnderLevel();
    }

    protected virtual void DontShowListPassiveUnderLevel()
    {
    }

    public virtual void Show(int currentID)
    {
    }

    public virtual void Hide()
    {
    }
}
