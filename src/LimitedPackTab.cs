/*
 * Holds the limited-pack tab button and fills its container with a LimitedPackItem for each pack
 * near its sale window. The shop panel enables or disables the tab, focuses it through Show and
 * Hide, and reads IsEnable and ButtonPosX to place the selection mask. Packs are loaded only while
 * the container is empty, either in Start or when the tab is enabled. LoadLimitedPack disables the
 * tab again when it has nothing to show.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class LimitedPackTab : MonoBehaviour
{
    [SerializeField]
    private ButtonBase btnLimitedPackTab;
    [SerializeField]
    private RectTransform container;
    [SerializeField]
    private GameObject itemPrefab;

    public bool IsEnable
    {
        get
        {
            // Requires both the config flag and an active tab button, so a disabled tab reports
            // false even when the feature is on.
            return Global.Instance.GameConfig.LimitedPackEnable && this.btnLimitedPackTab.gameObject.activeSelf;
        }
    }

    public float ButtonPosX
    {
        get
        {
            return this.btnLimitedPackTab.transform.position.x;
        }
    }

    public void RegisterButtonListener(UnityEngine.Events.UnityAction listener)
    {
        this.btnLimitedPackTab.onClick.RemoveAllListeners();
        this.btnLimitedPackTab.onClick.AddListener(listener);
    }

    public void SetEnable(bool enable)
    {
        // Loading happens only when enabling into an empty container, so repeated enabling keeps
        // the existing items. SetEnable(false) never loads, which lets LoadLimitedPack call it
        // without recursing.
        this.SetButtonNotify(enable);
        this.btnLimitedPackTab.gameObject.SetActive(enable);
        if (enable && this.container.childCount == 0)
        {
            LoadLimitedPack();
        }
    }

    public void SetButtonNotify(bool noti)
    {
        this.btnLimitedPackTab.SetNotification(noti, string.Empty);
    }

    public void Show()
    {
        this.btnLimitedPackTab.SetFocus(true, false, false);
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        this.btnLimitedPackTab.SetFocus(false, false, false);
    }

    void Start()
    {
        if (Global.Instance.GameConfig.LimitedPackEnable && container.childCount == 0)
        {
            LoadLimitedPack();
        }
    }

    private void LoadLimitedPack()
    {
        container.ClearChilds();

        // Without server settings there is no current time to compare against, so the tab disables
        // itself.
        if (DataManager.instance.ServerSetting == null)
        {
            this.SetEnable(false);
            Debug.Log("[Shop] LimitedPack Enable but pack not in OpenTime");
            return;
        }

        LimitedPackInfo[] limitedPacks = DataManager.instance.ShopPackData.limitedPacks;
        int packCount = limitedPacks.Length;
        double currentTime = DataManager.instance.ServerSetting.Time.ToTimeSpan().TotalSeconds;
        // Three days in seconds (259200). A pack is listed from 3 days before its open time until
        // 3 days after its end time. For example, a pack opening in 2 days is shown as upcoming
        // with a countdown.
        double offsetTime = 3 * 24 * 60 * 60;
        for (int i = 0; i < packCount; i++)
        {
            LimitedPackInfo info = limitedPacks[i];
            double openTime = info.openTime.ToTimeSpan().TotalSeconds;
            double endTime = info.endTime.ToTimeSpan().TotalSeconds;
            if (openTime - offsetTime > currentTime || currentTime > endTime + offsetTime)
            {
                continue;
            }

            GameObject itemObj = GameObject.Instantiate(this.itemPrefab, Vector3.zero, Quaternion.identity);
            itemObj.transform.SetParent(container);
            // SetParent keeps world-space values by default, so the local scale is reset to 1
            // after parenting.
            itemObj.transform.localScale = new Vector3(1, 1, 1);
            LimitedPackItem item = itemObj.gameObject.GetComponent<LimitedPackItem>();
            item.Init(limitedPacks[i]);
        }

        // No pack fell inside its window, so the tab hides itself.
        if (container.childCount == 0)
        {
            this.SetEnable(false);
            Debug.Log("[Shop] LimitedPack Enable but pack not in OpenTime");
        }
    }
}
