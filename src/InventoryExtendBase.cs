/*
 * Tab bar for an inventory view. Awake runs AssignVariable, then wires each tab button to
 * OnTheBtnTabSelected with its index. Selecting a tab whitens it, greys the others, sizes BgPanel
 * and activates the content at the same index. The index BtnTabs.Length is a special value: it
 * hides all tabs, makes the background 60 taller and leaves no matching content active.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InventoryExtendBase : MonoBehaviour
{
    public bool useTestMode;

    [Header("List Tab Content")]
    public ButtonBase[] BtnTabs;

    public RectTransform          BgPanel;
    [HideInInspector]
    public RectTransform[]        contents;

    [Header("Color")]
    [SerializeField]
    public Color textTabDisableColor;

    private bool isTabsEnable;

    private int currentIndexContent;

    private void EnableTabs(bool state)
    {
        isTabsEnable = state;

        for (var i = 0; i < BtnTabs.Length; i++)
        {
            BtnTabs[i].gameObject.SetActive(state);
        }
    }

    public void IgnoreAllButton(bool state)
    {
        for (var i = 0; i < BtnTabs.Length; i++)
        {
            // The last tab keeps its interactable state; only the others are toggled.
            if (i != BtnTabs.Length - 1)
                BtnTabs[i].interactable = !state;
        }
    }

    public void OnTheBtnTabSelected(int index)
    {
        BgPanel.transform.SetAsLastSibling();

        if (index != BtnTabs.Length)
        {
            if (!isTabsEnable)
            {
                EnableTabs(true);
            }

            // Height equals the panel's distance from its anchor; for example, anchoredPosition.y
            // = -420 gives height 420.
            BgPanel.sizeDelta = new Vector2(BgPanel.sizeDelta.x, Mathf.Abs(BgPanel.anchoredPosition.y));
            currentIndexContent = index;

            BtnTabs[index].transform.SetAsLastSibling();

            BtnTabs[index].GetComponent<Image>().color                   = Color.white;
            BtnTabs[index].GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
        }
        else
        {
            if (isTabsEnable)
            {
                EnableTabs(false);
            }

            // With the same -420 position, the hidden-tabs case gives height 480.
            BgPanel.sizeDelta = new Vector2(BgPanel.sizeDelta.x, Mathf.Abs(BgPanel.anchoredPosition.y) + 60);
        }

        for (var i = 0; i < BtnTabs.Length; i++)
        {
            // Skipped for the selected tab, and for every tab in the hidden-tabs case, so greying
            // only happens when a real tab is chosen.
            if (i == index || index == BtnTabs.Length) continue;

            BtnTabs[i].GetComponent<Image>().color                   = Color.gray;
            BtnTabs[i].GetComponentInChildren<TextMeshProUGUI>().color = textTabDisableColor;
        }

        for (var i = 0; i < contents.Length; i++)
        {
            // Exactly one content is active when the index is in range; every other content is
            // deactivated.
            contents[i].gameObject.SetActive(i == index);
        }
    }

    /// <summary>
    /// Reopens the last real tab: currentIndexContent starts at 0 and is not changed by the
    /// hidden-tabs case.
    /// </summary>
    public void OnOpenCurrentContent()
    {
        OnTheBtnTabSelected(currentIndexContent);
    }

    public virtual void AssignEventToButton()
    {
        for (var i = 0; i < BtnTabs.Length; i++)
        {
            // Copied per iteration so each lambda keeps its own index.
            var index = i;

            BtnTabs[i].onClick.AddListener(() => { OnTheBtnTabSelected(index); });
        }
    }

    public virtual void AssignVariable()
    {
    }

    public virtual void Awake()
    {
        AssignVariable();

        AssignEventToButton();
    }
}
