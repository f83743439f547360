/*
 * The info bubble of a mini mode on the mini mode screen: the mode's play time this season and the
 * progress of its target. It opens at the info button's anchor, extending to the left of it when
 * flipped.
 */
using TMPro;
using UnityEngine;

public class MiniModeRewardDialog : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtTitle;
    [SerializeField] private TextMeshProUGUI txtDuration;
    [SerializeField] private TextMeshProUGUI txtTarget;

    public void Show(MiniModeType mode, RectTransform anchor, bool flip)
    {
        gameObject.SetActive(true);
        var rect = this.rectTransform();
        rect.pivot = new Vector2(flip ? 1 : 0, rect.pivot.y);
        rect.position = anchor.position;

        var season = DataManager.instance.CurrentSeason;
        txtTitle.text = mode.ToString();
        if (season == null)
        {
            txtDuration.text = "???";
            txtTarget.text = "???/???";
            return;
        }

        switch (mode)
        {
            case MiniModeType.DEFEND:
                SetInfo(season.DefendDuration, "TARGET1_AMOUNT", season.Target1No);
                break;
            case MiniModeType.MATRIX:
                SetInfo(season.MatrixDuration, "TARGET2_AMOUNT", season.Target2No);
                break;
            default:
                SetInfo(season.JumpDuration, "TARGET3_AMOUNT", season.Target3No);
                break;
        }
    }

    private void SetInfo(float duration, string targetKey, int targetNo)
    {
        txtDuration.text = Utilities.ConvertToTimeFormat2(duration);
        txtTarget.text = string.Format("{0}/{1}", PrefData.GetCurrentSeasonAmount(targetKey), targetNo);
    }
}
