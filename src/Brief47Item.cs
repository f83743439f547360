/*
 * Fills one day's mission card with its day label, description, flag and coin rewards and target
 * icon, and draws its progress bar. The panel calls Init once per mission, then UpdateProgress
 * when today's count changes; the card compares its own id with today's id from DataManager to
 * choose its label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Brief47Item : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI day;
    [SerializeField]
    private TextMeshProUGUI des;
    [SerializeField]
    private TextMeshProUGUI flagAmount;
    [SerializeField]
    private TextMeshProUGUI coinAmount;
    [SerializeField]
    private RectTransform imgProgress;
    [SerializeField]
    private TextMeshProUGUI txtProgress;
    [SerializeField]
    private Image iconTarget;

    private ButtonBase myBtn;
    public Brief47Infor data;
    private void Awake()
    {
        myBtn = GetComponent<ButtonBase>();
    }

    public void Init(Brief47Infor data, int currentAm, UnityAction onSelect)
    {
        this.data = data;
        day.text = (data.id == DataManager.instance.GetBrief47Today().id ? "今天 " : "天 ") + data.id;
        des.text = data.des;
        flagAmount.text = data.rewardFlag.ToString();
        coinAmount.text = data.rewardAmount.ToString();
        UpdateProgress(currentAm, data.targetAmount);
        myBtn.onClick.AddListener(onSelect);
    }

    public void SetImg(Sprite targetIcon, float scale = 1)
    {
        iconTarget.transform.localScale = Vector3.one * scale;
        iconTarget.sprite = targetIcon;
        iconTarget.GetComponent<FitSizeTool>().OnFitSize();
    }

    /// <summary>
    /// Only today's card shows the count as current/target; earlier and later ids each get a fixed
    /// label. The bar fills by setting anchorMax.x to the ratio clamped to 0..1, so 3 of 4 gives
    /// 0.75 and 6 of 4 gives 1.
    /// </summary>
    public void UpdateProgress(int current, int target)
    {
        var id = DataManager.instance.GetBrief47Today().id;
        if (data.id == id)
        {
            txtProgress.text = current + "/" + target;
        }
        else if (data.id < id)
        {
            txtProgress.text = "已过期";
        }
        else
        {
            txtProgress.text = "一会儿";
        }

        float percent = (float)current / (float)target;
        imgProgress.anchorMax = new Vector2(Mathf.Clamp(percent, 0, 1), 1);
        // Resetting offsetMax after moving the anchor keeps the bar's right edge 6 units inside
        // that anchor.
        imgProgress.offsetMax = new Vector2(-6, imgProgress.offsetMax.y);
    }

}
