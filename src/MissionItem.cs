/*
 * Shows one mission row: the mission description, target icon, quantity text and star sprite, all
 * looked up from the stored SMMission through the stored enemy mode. Init fills every field.
 * UpdateProgression and InitNow refresh only the quantity and star. UpdateCurrentState runs a
 * coroutine that refreshes the row and raises the mission's CompletedCount when IsCompletedMission
 * reports it done.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MissionItem : MonoBehaviour
{
    [SerializeField] private Image imgStar;
    [SerializeField] private Image targetIcon;

    [SerializeField] private TextMeshProUGUI textContent;
    [SerializeField] private TextMeshProUGUI textQuantity;

    private SMMission missionInfo;

    public EnemyMode eMode;

    public void Init(SMMission mission, EnemyMode eMode, bool progress = true)
    {
        missionInfo = mission;
        // eMode is stored before the lookups, because every SMMission call below takes it.
        this.eMode = eMode;
        textContent.text = missionInfo.GetDescription(eMode);
        targetIcon.sprite = missionInfo.GetTargetIcon();
        targetIcon.SetNativeSize();
        UpdateProgression(progress);
    }

    public void UpdateProgression(bool progress = true)
    {
        textQuantity.text = missionInfo.GetQuantity(eMode, progress);
        imgStar.sprite = missionInfo.GetStar(eMode);
        imgStar.SetNativeSize();
    }

    private int GetAdditionGameStats()
    {
        // Collection counts matching drops in the player's collection, or 0 when none match. Kill
        // asks GameStats for the target's count, and every other type gives 0.
        switch (missionInfo.Type)
        {
            case SMMissionType.Collection:
                return PlayerController.Instance.collectedDropItems.Find(m => m.Id.Equals(missionInfo.TargetId))
                    ?.Count ?? 0;
            case SMMissionType.Kill:
                return GameStats.instance.GetKillNumber(missionInfo.TargetId);
            case SMMissionType.Discovery:
                return 0;
            case SMMissionType.Coin:
                return 0;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Unlike Init, this keeps the previous eMode and refreshes only quantity and star, always with
    /// progress true.
    /// </summary>
    public void InitNow(SMMission mission)
    {
        missionInfo = mission;
        textQuantity.text = missionInfo.GetQuantity(eMode, true);
        imgStar.sprite = missionInfo.GetStar(eMode);
        imgStar.SetNativeSize();
    }

    public void UpdateCurrentState()
    {
        StartCoroutine(UpdateState());
    }

    /// <summary>
    /// With no waiting yields, the coroutine runs to its end within the StartCoroutine call.
    /// </summary>
    IEnumerator UpdateState()
    {
        if (missionInfo == null)
        {
            yield break;
        }

        textQuantity.text = missionInfo.GetQuantity(eMode, true);
        imgStar.sprite = missionInfo.GetStar(eMode);
        imgStar.SetNativeSize();

        if (!missionInfo.IsCompletedMission(eMode, 0))
        {
            yield break;
        }

        // Each call that finds the mission complete increments CompletedCount again, so repeated
        // refreshes raise it repeatedly.
        missionInfo.CompletedCount++;
    }
}
