/*
 * Shows one dropped material as a background, an icon and an "x" count, then starts a two-second
 * tween whose completion calls OnHide. OnHide clears the count and id. It then either deactivates
 * the whole slot or only disables its graphics and asks ItemCollector to check whether any slot is
 * still showing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ItemSlot : MonoBehaviour
{
    [SerializeField] private Image ImageBg;
    [SerializeField] private Image ImageItem;
    [SerializeField] private TextMeshProUGUI TextCount;
    [SerializeField] private Sprite SItemBG;
    [SerializeField] private Sprite CommonItemBG;

    public bool isShowing;
    public string matIdShowing = string.Empty;
    private int countCurrent;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnShow(MaterialInfor item, int count)
    {
        // Passing false stops any running hide tween without completing it.
        transform.DOKill(false);
        gameObject.SetActive(true);
        isShowing = true;
        matIdShowing = item.Id;

        // S-type materials get their own background sprite. Every other type shares CommonItemBG.
        ImageBg.sprite = (item.MatType == MaterialType.S) ? SItemBG : CommonItemBG;
        countCurrent += count;
        TextCount.text = string.Format("x{0}", countCurrent);
        ImageItem.sprite = Global.Instance.SpriteCache.GetDropItemIcon(item.Id);
        ImageItem.SetNativeSize();

        ImageBg.enabled = true;
        ImageItem.enabled = true;
        TextCount.enabled = true;

        // Tweening the z scale to 1 over two seconds serves only as the hide timer.
        transform.DOScaleZ(1, 2).OnComplete(() =>
        {
            OnHide();
        });
    }

    /// <summary>
    /// The default path keeps the GameObject active and only disables its three graphics.
    /// </summary>
    public void OnHide(bool hideAll = false)
    {
        if (hideAll)
        {
            gameObject.SetActive(false);
            isShowing = false;
            matIdShowing = string.Empty;
            countCurrent = 0;
        }
        else
        {
            countCurrent = 0;
            isShowing = false;
            matIdShowing = string.Empty;
            ImageBg.enabled = false;
            ImageItem.enabled = false;
            TextCount.enabled = false;
            ItemCollector.instance.checkStatus();
        }
    }
}
