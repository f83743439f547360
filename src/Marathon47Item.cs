/*
 * One marathon mission of the event: its description, flag and coin rewards, progress bar, and a
 * claim button once it is completed and unclaimed; a claimed mission shows its tick.
 */
using TMPro;
using UnityEngine;

public class Marathon47Item : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI des;
    [SerializeField] private TextMeshProUGUI flagAmount;
    [SerializeField] private TextMeshProUGUI coinAmount;
    [SerializeField] private RectTransform imgProgress;
    [SerializeField] private TextMeshProUGUI txtProgress;
    [SerializeField] private GameObject tick;
    [SerializeField] private ButtonBase btnClaim;

    /// <summary>
    /// Public so that Marathon47Panel can find the item by mission id when progress changes.
    /// </summary>
    public Brief47Infor data;

    public void Init(Brief47Infor data)
    {
        this.data = data;
        des.text = data.des;
        flagAmount.text = data.rewardFlag.ToString();
        coinAmount.text = data.rewardAmount.ToString();
        btnClaim.onClick.AddListener(Claim);
        UpdateState();
    }

    public void UpdateState()
    {
        var simple = DataManager.instance.GetMaraSimple(data.id);
        // With no saved record the mission counts as having no progress, so the bar and the text
        // show 0.
        var current = simple == null ? 0 : simple.current;
        txtProgress.text = current + "/" + data.targetAmount;
        // The bar's fill is current divided by target, clamped to 0..1. For example, 3 of 10 sets
        // anchorMax.x to 0.3, and 15 of 10 stays at 1.
        imgProgress.anchorMax = new Vector2(Mathf.Clamp((float)current / data.targetAmount, 0, 1), 1);
        // After the anchor moves, the right offset is set again so the bar's end stays 6 units
        // inside its anchor.
        imgProgress.offsetMax = new Vector2(-6, imgProgress.offsetMax.y);

        var claimed = simple != null && simple.claimed;
        tick.SetActive(claimed);
        // The button needs a saved record that is completed and not yet claimed. A missing record
        // hides it.
        btnClaim.gameObject.SetActive(simple != null && simple.completed && !claimed);
    }

    private void Claim()
    {
        // The message lists the coin amount and then the flag amount, each followed by its sprite
        // tag.
        NotificationText.Instance.Show(string.Format("你得到 {0} {1} 和 {2} {3}",
            data.rewardAmount, "<sprite=\"text_icon\" name=\"coin\"/>",
            data.rewardFlag, "<sprite=\"text_icon\" name=\"flag\">"), NotificationText.NoticeType.Info);
        // The mission is marked claimed before the coins and flags are added. The last redraw then
        // hides the button and shows the tick.
        DataManager.instance.ClaimMarathon47(data.id);
        PrefData.UpdateCoin(data.rewardAmount);
        PrefData.UpdateFlag(data.rewardFlag);
        UpdateState();
    }
}
