/*
 * Switches the event screen among its three tabs: only the chosen panel stays active, and a
 * highlight mask moves to the chosen tab button and takes its width. Awake stores the event data
 * and opens the daily missions tab. Each button's notification mark is refreshed on enable and
 * whenever UpdateNotiEvent47 fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class Event47Panel : MonoBehaviour
{
    [SerializeField]
    private ButtonBase btnBrief;
    [SerializeField]
    private ButtonBase btnMara;
    [SerializeField]
    private ButtonBase btnLogin;

    [SerializeField]
    private RectTransform selectMask;

    [SerializeField]
    private Brief47Panel briefPanel;

    [Space(20)]
    [SerializeField]
    private Marathon47Panel marathonPanel;

    [Space(20)]
    [SerializeField]
    private Login47Panel loginPanel;

    [HideInInspector]
    public Event47Data event47Data;
    void Awake()
    {
        // Assigned before Show, because activating a tab panel can run that panel's Awake, which
        // reads this data.
        event47Data = DataManager.instance.Event47Data;
        Show(Tab.brief);

        btnBrief.onClick.AddListener(() => { Show(Tab.brief); });
        btnMara.onClick.AddListener(() => { Show(Tab.marathon); });
        btnLogin.onClick.AddListener(() => { Show(Tab.login); });
        Sydelio.Common.EventDispatcher.AddListener(Sydelio.Common.EventDefine.UpdateNotiEvent47, UpdateNoti);
    }
    private void OnEnable()
    {
        UpdateNoti();
    }

    private void OnDestroy()
    {
        Sydelio.Common.EventDispatcher.RemoveListener(Sydelio.Common.EventDefine.UpdateNotiEvent47, UpdateNoti);
    }

    private void UpdateNoti()
    {
        btnBrief.SetNotification(DataManager.instance.HasBrief47Noti, string.Empty);
        btnMara.SetNotification(DataManager.instance.HasMara47Noti, string.Empty);
        btnLogin.SetNotification(DataManager.instance.HasLogin47Noti, string.Empty);
    }

    public void Show(Tab tab = Tab.brief)
    {
        ShowPanel(tab);
        if (tab == Tab.brief)
        {
            SetSelectMask(btnBrief.rectTransform());
        }
        else if (tab == Tab.marathon)
        {
            SetSelectMask(btnMara.rectTransform());
        }
        else if (tab == Tab.login)
        {
            SetSelectMask(btnLogin.rectTransform());
        }
    }

    /// <summary>
    /// Exactly one panel stays active, since each is set from the same comparison with tab.
    /// </summary>
    private void ShowPanel(Tab tab)
    {
        briefPanel.gameObject.SetActive(tab == Tab.brief);
        marathonPanel.gameObject.SetActive(tab == Tab.marathon);
        loginPanel.gameObject.SetActive(tab == Tab.login);
    }

    private void SetSelectMask(RectTransform btn)
    {
        // Only world x changes, so the mask keeps its row; width comes from the button's sizeDelta
        // while height stays.
        var pos = selectMask.transform.position;
        pos.x = btn.transform.position.x;
        selectMask.transform.position = pos;
        selectMask.sizeDelta = new Vector2(btn.rectTransform().sizeDelta.x, selectMask.sizeDelta.y);
    }
    public enum Tab { brief, marathon, login }
}
