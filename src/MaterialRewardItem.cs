/*
 * One won material on the result screen: its picture and count. UpdateWithX2 shows the doubled
 * count after the x2 reward.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MaterialRewardItem : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private TextMeshProUGUI txtCount;

    private int count;

    public void Init(string id, int count)
    {
        this.count = count;
        imgIcon.sprite = Global.Instance.SpriteCache.GetDropItemIcon(id);
        txtCount.text = "x" + count;
    }

    public void UpdateWithX2()
    {
        count *= 2;
        txtCount.text = "x" + count;
    }
}
