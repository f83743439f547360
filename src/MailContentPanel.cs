/*
 * Runs the mailbox. Saved mail lives in listMailCache, which is stored as JSON in PrefData.MailBox
 * and saved after each change, while new mail arrives as JSON in PrefData.UnreadMail.
 * UpdateServerMail merges unread messages not already cached by ID, and SpawnListMailItem rebuilds
 * one MailBoxItem row per cached message in cache order. The selectCard highlight is reparented
 * under the selected row, and the claim, sort and delete buttons act on both the rows and the
 * cache.
 */
using DG.Tweening;
using Sydelio.Common;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MailContentPanel : MonoBehaviour
{
    #region VARIBLE
    /// <summary>
    /// Holds the rows in listMailCache.Data order at spawn time, and is null until the first spawn.
    /// </summary>
    public List<MailBoxItem> listMailBoxItem { get; private set; }

    [Header("Button Prefabs")]
    [SerializeField] private ButtonBase mailBoxItem;

    [Header("Single Button")]
    [SerializeField] private ButtonBase btnClaimAll;
    [SerializeField] private ButtonBase btnSort;
    [SerializeField] private ButtonBase btnDeleteAll;
    [SerializeField] private ButtonBase btnDeleteSelected;
    [SerializeField] private ButtonBase btnClaimGift;

    [Header("Message Icon")]
    [SerializeField] private Sprite notiIconSprite;
    [SerializeField] private Sprite giftLock;
    [SerializeField] private Sprite giftUnlock;

    [Header("Content")]
    [SerializeField] private RectTransform selectCard;
    [SerializeField] private RectTransform mailBoxContainter;
    [SerializeField] private TextMeshProUGUI txtMailBoxTitle;
    [SerializeField] private TextMeshProUGUI txtMailContent;
    [SerializeField] private Image giftIcon;

    private ServerMessageData listMailCache;

    [Range(1, 2)]
    [SerializeField] private int sortType;
    [SerializeField] private ButtonBase currentSelected;
    #endregion
    #region ENGINE
    /// <summary>
    /// The cache must be loaded before UpdateServerMail, whose duplicate check reads
    /// listMailCache.Data. Until the tutorial is played, no unread mail is merged and no rows are
    /// built.
    /// </summary>
    private void Start()
    {
        AssignEventButton();
        LoadMailBoxCached();
        if (PrefData.PlayedTutorial)
        {
            UpdateServerMail();
            SpawnListMailItem();
        }
        HomeScene.Instance.UpdateMailboxNoti();
        EventDispatcher.AddListener(EventKey.OnGotNewMessage, UpdateServerMail);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnGotNewMessage, UpdateServerMail);
    }

    #endregion
    #region FUNCTIONS
    public void UpdateServerMail()
    {
        if (string.IsNullOrEmpty(PrefData.UnreadMail))
        {
            return;
        }
        ServerMessageData data = JsonUtility.FromJson<ServerMessageData>(PrefData.UnreadMail);
        if (data == null || data.Data == null || data.Data.Count <= 0)
        {
            return;
        }
        // Walking backwards lets RemoveAt drop cached messages without skipping any, so unread IDs
        // A, B, C with B cached leave A, C.
        for (int i = data.Data.Count - 1; i >= 0; i--)
        {
            MessageInfo nonSeenMessage = data.Data[i];
            MessageInfo cachedMessage = listMailCache.Data.Find(item => item.ID.Equals(nonSeenMessage.ID));
            if (cachedMessage != null)
            {
                data.Data.RemoveAt(i);
            }
        }
        // When every unread message was a duplicate, only the unread store is cleared and the
        // notification refreshed.
        if (data.Data.Count <= 0)
        {
            PrefData.UnreadMail = string.Empty;
            HomeScene.Instance.UpdateMailboxNoti();
            return;
        }
        // The unread store is cleared only after the new messages are saved into the cache.
        AddListMailBox(data.Data);
        PrefData.UnreadMail = string.Empty;
    }

    /// <summary>
    /// if no mail => Hide content => show no email instead
    /// </summary>
    private void ShowContent(bool hasEmail)
    {
        giftIcon.gameObject.SetActive(hasEmail);
        selectCard.gameObject.SetActive(hasEmail);

        btnClaimGift.SetState(hasEmail);
        btnClaimAll.SetState(hasEmail);
        btnSort.SetState(hasEmail);
        btnDeleteAll.SetState(hasEmail);
        btnDeleteSelected.SetState(hasEmail);

        txtMailBoxTitle.text = hasEmail ? "YOU'VE GOT EMAIL!" : "NO EMAIL TODAY!";
        // Content text is cleared in both cases, and selecting a row fills it again.
        txtMailContent.text = string.Empty;
    }

    public void SpawnListMailItem()
    {
        if (listMailCache == null || listMailCache.Data == null || listMailCache.Data.Count == 0)
        {
            ShowContent(false);
            return;
        }
        ShowContent(true);
        // The highlight is taken off its row before the container is cleared so it is not removed
        // with it. The currentSelected set here is replaced by the final OnSelectCard.
        currentSelected = selectCard.transform.GetComponent<ButtonBase>();
        selectCard.transform.SetParent(null);
        if (listMailBoxItem != null)
        {
            listMailBoxItem.Clear();
            mailBoxContainter.ClearChilds();
        }
        else
        {
            listMailBoxItem = new List<MailBoxItem>();
        }
        for (int i = 0; i < listMailCache.Data.Count; i++)
        {
            MessageInfo messageInfo = listMailCache.Data[i];

            ButtonBase itemButton = mailBoxItem.Spawn(mailBoxContainter);
            itemButton.transform.localScale = Vector3.one;
            // Rows are named from 1 while indexBeforeSort starts at 0. That index records cache
            // order so unsorting can restore it.
            itemButton.transform.name = (i + 1).ToString();

            MailBoxItem boxItem = itemButton.transform.GetComponent<MailBoxItem>();
            boxItem.indexBeforeSort = i;
            boxItem.UpdateMail(messageInfo, messageInfo.Type == MailType.Gift ? giftLock : notiIconSprite);
            // boxItem is declared inside the loop, so each lambda captures its own row.
            itemButton.onClick.AddListener(() => OnSelectCard(boxItem));
            listMailBoxItem.Add(boxItem);
        }
        // The list is non-empty here, and its last row holds the most recently appended message.
        OnSelectCard(listMailBoxItem[listMailBoxItem.Count - 1]);
	}

    private void OnSelectCard(MailBoxItem newMailBoxItem)
    {
        currentSelected = newMailBoxItem.GetComponent<ButtonBase>();
        if (selectCard.gameObject.activeInHierarchy == false)
        {
            selectCard.gameObject.SetActive(true);
        }
        selectCard.transform.SetParent(currentSelected.transform);
        selectCard.transform.localPosition = Vector2.zero;
        selectCard.transform.localScale = Vector3.one;
        // Anchors stretch the highlight over the row, and offsets of 20 push each edge 20 units
        // outside it. As first sibling, it draws behind the row's content.
        selectCard.anchorMin = Vector2.zero;
        selectCard.anchorMax = Vector2.one;
        selectCard.offsetMax = new Vector2(20f, 20f);
        selectCard.offsetMin = new Vector2(-20f, -20f);
        selectCard.transform.SetAsFirstSibling();

        btnClaimGift.SetState(!newMailBoxItem.MailInfo.IsClaim);
        // The claim button is enabled only for unclaimed mail, and its title picks one of two
        // labels by whether the mail is a gift.
        btnClaimGift.SetTitle(newMailBoxItem.MailInfo.Type == MailType.Gift ? "索赔" : "读取", ButtonBase.TitleType.TMP);
        ShowDetailMailContent(newMailBoxItem.MailInfo);
    }

    private void ShowDetailMailContent(MessageInfo mail)
    {
        if (mail == null)
        {
            return;
        }
        txtMailContent.text = mail.Description;
        // Only gift mail shows the gift icon, using the open sprite once claimed.
        if (mail.Type == MailType.Gift)
        {
            giftIcon.gameObject.SetActive(true);
            giftIcon.sprite = mail.IsClaim ? giftUnlock : giftLock;
            giftIcon.SetNativeSize();
        }
        else 
        {
            giftIcon.gameObject.SetActive(false);
        }
        btnClaimGift.SetState(!mail.IsClaim);
    }

    private void AssignVariable()
    {
        
    }

    private void AssignEventButton()
    {
        btnClaimAll.onClick.AddListener(OnClaimAllClicked);
        btnSort.onClick.AddListener(OnSortClicked);
        btnDeleteAll.onClick.AddListener(OnDeleteAllMailClick);
        btnDeleteSelected.onClick.AddListener(OnDeleteSelectedMailClick);
        btnClaimGift.onClick.AddListener(OnClaimGiftClicked);
    }

    private void OnClaimGiftClicked()
    {
        if(currentSelected == null)
        {
            return;
        }
        // The row's OnClaimed shows the mask and any gift popup. The cache entry is then claimed
        // and saved so the state persists.
        MailBoxItem mailboxItem = currentSelected.GetComponent<MailBoxItem>();
        mailboxItem.OnClaimed();
        listMailCache.Claim(mailboxItem.MailInfo);

        btnClaimGift.SetState(false);
        // The gift icon is visible only for gift mail, so only then is it swapped to the opened
        // sprite.
        if (giftIcon.gameObject.activeSelf)
        {
            giftIcon.sprite = giftUnlock;
            giftIcon.SetNativeSize();
        }
        NotificationText.Instance.Show("成功", NotificationText.NoticeType.Info);

        SaveMailBoxCached();
    }

    private void OnClaimAllClicked()
    {
        // OnClaimed skips rows already claimed, so popups open only for gifts claimed by this
        // click.
        for (int i = 0; i < listMailBoxItem.Count; i++)
        {
            listMailBoxItem[i].OnClaimed();
            listMailCache.Claim(listMailBoxItem[i].MailInfo);
        }
        btnClaimGift.SetState(false);
        if (giftIcon.gameObject.activeSelf)
        {
            giftIcon.sprite = giftUnlock;
            giftIcon.SetNativeSize();
        }
        NotificationText.Instance.Show("成功", NotificationText.NoticeType.Info);

        SaveMailBoxCached();
    }

    private void OnSortClicked()
    {
        if (sortType == 1)
        {
            sortType = 2;
            // List.Sort uses MailBoxItem.CompareTo, so rows go newest first and sibling order
            // follows the sorted list.
            listMailBoxItem.Sort();
            for (int i = 0; i < listMailBoxItem.Count; i++)
            {
                MailBoxItem item = listMailBoxItem[i];
                item.indexAfterSort = i;
                item.transform.SetSiblingIndex(i);
            }
        }
        else
        {
            sortType = 1;
            // Only sibling order is restored from indexBeforeSort; listMailBoxItem itself stays in
            // sorted order.
            for (int i = 0; i < listMailBoxItem.Count; i++)
            {
                MailBoxItem item = listMailBoxItem[i];
                item.transform.SetSiblingIndex(item.indexBeforeSort);
            }
        }
    }

    private void LoadMailBoxCached()
    {
        // Saved JSON replaces the in-memory cache. With nothing saved, an existing in-memory cache
        // is kept; otherwise an empty one is created and saved at once.
        if (!string.IsNullOrEmpty(PrefData.MailBox))
        {
            listMailCache = JsonUtility.FromJson<ServerMessageData>(PrefData.MailBox);
        }
        else 
        {
            if (listMailCache == null)
            {
                listMailCache = new ServerMessageData();
                listMailCache.Data = new List<MessageInfo>();
                SaveMailBoxCached();
            }
        }
        
    }

    private void SaveMailBoxCached()
    {
        PrefData.MailBox = JsonUtility.ToJson(listMailCache);
    }

    private void AddElementMailBox(MessageInfo mailInfo)
    {
        // An empty or missing cache is reloaded from storage before appending, and a non-empty one
        // is used as it is.
        if (listMailCache == null || listMailCache.Data == null || listMailCache.Data.Count == 0)
        {
            LoadMailBoxCached();
        }

        listMailCache.Data.Add(mailInfo);
        SaveMailBoxCached();
    }

    public void AddListMailBox(List<MessageInfo> mailInfo)
    {
        if (listMailCache == null || listMailCache.Data == null || listMailCache.Data.Count == 0)
        {
            LoadMailBoxCached();
        }

        listMailCache.Data.AddRange(mailInfo);
        SaveMailBoxCached();
        // Rows are rebuilt after every batch, which also reselects the last row.
        SpawnListMailItem();
    }

    private void RemoveElementMailBox(MessageInfo mailInfo)
    {
        if (listMailCache == null || listMailCache.Data == null || listMailCache.Data.Count == 0)
        {
            LoadMailBoxCached();
        }

        listMailCache.Data.Remove(mailInfo);
        SaveMailBoxCached();
    }

    private void RemoveListMailBox(List<MessageInfo> mailInfo)
    {
        if (listMailCache == null || listMailCache.Data.Count == 0)
        {
            LoadMailBoxCached();
        }
        for (int i = 0; i < mailInfo.Count; i++)
        {
            listMailCache.Data.Remove(mailInfo[i]);
        }
        // The caller's list is emptied after its entries are removed from the cache.
        mailInfo.Clear();
        SaveMailBoxCached();
    }

    #endregion
    #region BUTTON EVENTS
    private void OnDeleteSelectedMailClick()
    {
        Popup.Instance.ShowConfirmPopup(DeleteSelectedMail, null, "你确定?", "删除这些", true, "是的", "取消");
    }

    private void OnDeleteAllMailClick()
    {
        Popup.Instance.ShowConfirmPopup(DeleteAllMail, null, "你确定?", "删除所有", true, "是的", "取消");
    }

    private void DeleteAllMail()
    {
        mailBoxContainter.ClearChilds();
        listMailBoxItem.Clear();
        listMailCache.Data.Clear();

        currentSelected = null;
        selectCard.transform.parent = null;
        ShowContent(false);
        SaveMailBoxCached();
    }

    private void DeleteSelectedMail()
    {
        if (currentSelected == null)
        {
            return;
        }
        // The highlight is detached before its row is destroyed so it is not lost with the row.
        selectCard.transform.parent = null;
        MailBoxItem item = currentSelected.GetComponent<MailBoxItem>();
        int before = item.indexBeforeSort;
        int after = item.indexAfterSort;
        // This is the position in listMailBoxItem, which can differ from indexBeforeSort after a
        // sort.
        int element = listMailBoxItem.IndexOf(item);
        RemoveElementMailBox(item.MailInfo);
        listMailBoxItem.RemoveAt(element);
        Destroy(currentSelected.gameObject);
        currentSelected = null;
        // With rows at indexBeforeSort 0 to 3, deleting 1 shifts 2 and 3 down to 1 and 2, keeping
        // the indices contiguous. indexAfterSort shifts the same way.
        for (int i = 0; i < listMailBoxItem.Count; i++)
        {
            MailBoxItem mailBoxItem = listMailBoxItem[i];
            // Dịch chuyển index đi do item bị xóa unlock được chuyển xuống
            if (mailBoxItem.indexBeforeSort > before)
            {
                mailBoxItem.indexBeforeSort--;
            }
            if (mailBoxItem.indexAfterSort > after)
            {
                mailBoxItem.indexAfterSort--;
            }
        }
        // The next selection is the row first in cache order. Invoking its click runs OnSelectCard
        // through the listener added at spawn.
        foreach (var ele in listMailBoxItem)
        {
            if (ele.indexBeforeSort == 0)
            {
                currentSelected = ele.GetComponent<ButtonBase>();
            }
        }
        if (currentSelected == null)
        {
            ShowContent(false);
            return;
        }
        currentSelected.onClick.Invoke();
    }
    #endregion
}
