/*
 * Renders one daily mission row and handles its two buttons. Init fills the row from the mission
 * definition and today's progress, then calls UpdateProgress, which sets the progress bar and
 * decides whether Go or Claim is shown. Go sends the player to the screen or hunting level that
 * the mission type needs. Claim pays the reward: currency is added at once, while chests open one
 * popup at a time. Each chest after the first waits until the chest panel raises its closed event,
 * which sets showNextChest.
 */
using Sydelio.Common;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyMissionItem : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI content;
	[SerializeField] TextMeshProUGUI txtProgress;
	[SerializeField] RectTransform imgProgress;
	[SerializeField] Image imgIcon;
	[SerializeField] TextMeshProUGUI txtReward;
	[SerializeField] ButtonBase btnGo;
	[SerializeField] ButtonBase btnClaim;
	[SerializeField] Image imgTarget;

    public DailyMissionInfor database;
    public MissionTodayInfor today;
    /// <summary>
    /// Gate read by showMultiChest: true lets the next chest popup open. It is set by the
    /// chest-panel-closed event, and by ClaimAction before the first chest.
    /// </summary>
    private bool showNextChest;
    /// <summary>
    /// The listener added here is removed in OnDestroy, so a destroyed row never receives
    /// chest-closed events.
    /// </summary>
    void Awake()
    {
        EventDispatcher.AddListener(EventKey.OnClosedOpenChestPanel, OnChestPanelClosed);
    }
    void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnClosedOpenChestPanel, OnChestPanelClosed);
    }
    private void OnChestPanelClosed()
    {
        showNextChest = true;
    }
    /// <summary>
    /// Call once per row, because each call adds another Go and Claim listener. With a null icon
    /// the icon object is hidden, but its FitSizeTool is still refit. Chest icons are scaled by 1.8
    /// and other icons by 1.3.
    /// </summary>
    public void Init(DailyMissionInfor data, MissionTodayInfor today, Sprite icon,bool isChest)
    {
        database = data;
        this.today = today;
        content.text = data.des;
        if(icon == null)
        {
            imgIcon.gameObject.SetActive(false);
        }
        else
        {
            imgIcon.sprite = icon;
        }
        FitSizeTool fitSizeTool = imgIcon.GetComponent<FitSizeTool>();
        fitSizeTool.ratioScale = isChest ? 1.8f : 1.3f;
        fitSizeTool.OnFitSize();
        txtReward.text = data.rewardAmount.ToString();
        // For enemy missions, today.missionDetail is the key for an enemy icon. For material
        // missions it is the key for a drop-item icon. Any other type hides the target image's
        // parent.
        switch (data.missionType)
        {
            case MissionType.GoEnemyZ1:
            case MissionType.GoEnemyZ2:
            case MissionType.GoEnemyZ3:
            case MissionType.GoEnemyZ4:
                setImgTarget(Global.Instance.SpriteCache.GetEnemyIcon(today.missionDetail));
                break;
            case MissionType.GoEnemyMaterialB:
            case MissionType.GoEnemyMaterialA:
            case MissionType.GoEnemyMaterialS:
                setImgTarget(Global.Instance.SpriteCache.GetDropItemIcon(today.missionDetail));
                break;
            default:
                imgTarget.transform.parent.gameObject.SetActive(false);
                break;
        }
        UpdateProgress(today.current, database.targetAmount);
        btnGo.onClick.AddListener(GoAction);
        btnClaim.onClick.AddListener(ClaimAction);
    }
    private void setImgTarget(Sprite s)
    {
        imgTarget.transform.parent.gameObject.SetActive(true);
        imgTarget.sprite = s;
        imgTarget.GetComponent<FitSizeTool>().OnFitSize();
    }
    /// <summary>
    /// Example: current 3 and target 5 show "3/5", t = 0.6, so the mission is not completed, Go
    /// stays visible and the bar fills 60%. Completed is recomputed here on every call.
    /// </summary>
    public void UpdateProgress(int current, int target)
    {
        txtProgress.text = current + "/" + target;
        // This is float division, so a zero target gives Infinity when current > 0, which counts
        // as completed, or NaN when current = 0, which does not.
        float t = ((float)current) / target;
        today.completed = t >= 1;
        // Go shows only while the mission is unfinished and unclaimed. Claim shows once it is
        // completed, even if already claimed, and then stays dimmed by the block below.
        btnGo.gameObject.SetActive(!today.completed && !today.claimed);
        btnClaim.gameObject.SetActive(today.completed);
        if (today.claimed)
        {
            btnClaim.interactable = false;
            TextMeshProUGUI txtClaim = btnClaim.GetComponentInChildren<TextMeshProUGUI>();
            if (txtClaim != null)
            {
                txtClaim.color = new Color(1, 1, 1, 0.5f);
            }
        }
        // The bar's right anchor follows the clamped ratio. The -5 right offset keeps the bar's
        // end 5 units inside that anchor.
        imgProgress.anchorMax = new Vector2(Mathf.Clamp(t,0,1), 1);
        imgProgress.offsetMax = new Vector2(-5, imgProgress.offsetMax.y);
    }

    /// <summary>
    /// Each mission type either opens a panel or starts hunting. Types not listed here do nothing.
    /// </summary>
    void GoAction()
    {
        switch (database.missionType)
        {
            case MissionType.GoWeaponBag:
                Menu.Instance.ShowSwordBagPanel();
                break;
            case MissionType.GoHeroBag:
                Menu.Instance.ShowCharacterBagPanel();
                break;
            case MissionType.GoStoryMap:
                var storySpecial = Menu.Instance.MapSelection.GetStorySpecialPlayable();
                if(storySpecial != null)
                {
                    storySpecial.OnClicked();
                }
                else
                {
                    NotificationText.Instance.Show("你需要解锁新的故事关卡", NotificationText.NoticeType.Error);
                }
                break;
            case MissionType.GoMain:
                Menu.Instance.HideAll();
                break;
            case MissionType.GoMaterialBag:
                Menu.Instance.ShowMaterialBagPanel(InventoryPageType.Sword);
                break;
            case MissionType.GoShopChest:
                Menu.Instance.ShowShopPanel(ShopPanel.Tab.Chest);
                break;
            case MissionType.GoEnemyZ1:
            case MissionType.GoEnemyZ2:
            case MissionType.GoEnemyZ3:
            case MissionType.GoEnemyZ4:
                // The enemy ID is taken from the mission detail string through Utilities.GetNum.
                OnGoHunting(Utilities.GetNum(today.missionDetail));
                break;
            case MissionType.GoEnemyMaterialB:
            case MissionType.GoEnemyMaterialA:
            case MissionType.GoEnemyMaterialS:
                // A material mission with no detail only returns to the main screen. Otherwise the
                // material's EnemyID picks the level to hunt.
                if (today.missionDetail == string.Empty)
                {
                    Menu.Instance.HideAll();
                }
                else
                {
                    OnGoHunting(DataManager.instance.MaterialBaseData.GetItem(today.missionDetail).EnemyID);
                }
                break;
        }
    }

    /// <summary>
    /// TargetLevel returns a nullable bool. Null means no level has this enemy, false means the
    /// level is locked, and true closes the mission panel.
    /// </summary>
    void OnGoHunting(int enemyID)
    {
        var result = Singleton<ScrollMapController>.Instance.TargetLevel(enemyID);
        if (result == null)
        {
            NotificationText.Instance.Show("没有敌人", NotificationText.NoticeType.Error);
        }
        else
        if (result == false && result != null)
        {
            NotificationText.Instance.Show("你必须解锁新关卡", NotificationText.NoticeType.Error);
        }
        else
        {
            Menu.Instance.DailyMissionPanel.Hide(true);
        }
    }


    /// <summary>
    /// Opens count chest popups in sequence. Each step waits for showNextChest, clears it, shows
    /// one popup, then starts itself again with count − 1. Example: count 3 opens three popups,
    /// each after the previous panel closes. At count 0 the chain ends without waiting.
    /// </summary>
    IEnumerator showMultiChest(int id, int count)
    {
        if(count > 0)
        {
            yield return new WaitUntil(() => showNextChest);
            showNextChest = false;
            Popup.Instance.ShowPopup<OpenChestPopup>(Global.Instance.PrefabCache.OpenChestPopup, DataManager.instance.GetChestInfo(id));
            StartCoroutine(showMultiChest(id, --count));
        }
    }
    /// <summary>
    /// The button is dimmed before the claimed check, so a repeat click leaves it disabled. Chest
    /// rewards use rewardAmount as the number of chests. Other rewards add rewardAmount to the
    /// matching balance.
    /// </summary>
    void ClaimAction()
    {
        btnClaim.interactable = false;
        TextMeshProUGUI txtClaim = btnClaim.GetComponentInChildren<TextMeshProUGUI>();
        if (txtClaim != null)
        {
            txtClaim.color = new Color(1, 1, 1, 0.5f);
        }
        if (today.claimed) return;
        switch (database.rewardType)
        {
            // Chest1–Chest4 map to chest ids 1–4. showNextChest is set first so the first popup
            // opens without waiting for a close event.
            case RewardType.Chest1:
                showNextChest = true;
                StartCoroutine(showMultiChest(1, database.rewardAmount));
                break;
            case RewardType.Chest2:
                showNextChest = true;
                StartCoroutine(showMultiChest(2, database.rewardAmount));
                break;
            case RewardType.Chest3:
                showNextChest = true;
                StartCoroutine(showMultiChest(3, database.rewardAmount));
                break;
            case RewardType.Chest4:
                showNextChest = true;
                StartCoroutine(showMultiChest(4, database.rewardAmount));
                break;
            case RewardType.Coin:
                PrefData.UpdateCoin(database.rewardAmount);
                // The text carries a TextMeshPro sprite tag that draws the coin icon after the
                // amount.
                NotificationText.Instance.Show(string.Format("你得到 {0} {1}", database.rewardAmount, "<sprite=\"text_icon\" name=\"coin\"/>"), NotificationText.NoticeType.Info);
                break;
            case RewardType.Diamond:
                PrefData.UpdateGem(database.rewardAmount);
                NotificationText.Instance.Show(string.Format("你得到 {0} {1}", database.rewardAmount, "<sprite=\"text_icon\" name=\"gem\"/>"), NotificationText.NoticeType.Info);
                break;
            case RewardType.CSpells:
                PrefData.UpdateSpellsHero(database.rewardAmount);
                NotificationText.Instance.Show(string.Format("你得到 {0} {1}", database.rewardAmount, "<sprite=\"text_spells\" name=\"hero\"/>"), NotificationText.NoticeType.Info);
                break;
            case RewardType.WSpells:
                PrefData.UpdateSpellsSword(database.rewardAmount);
                NotificationText.Instance.Show(string.Format("你得到 {0} {1}", database.rewardAmount, "<sprite=\"text_spells\" name=\"sword\"/>"), NotificationText.NoticeType.Info);
                break;
            case RewardType.PSpells:
                PrefData.UpdateSpellsPet(database.rewardAmount);
                NotificationText.Instance.Show(string.Format("你得到 {0} {1}", database.rewardAmount, "<sprite=\"text_spells\" name=\"pet\"/>"), NotificationText.NoticeType.Info);
                break;
        }
        // Stores the claim and refreshes the home-screen badge. This runs for every reward type,
        // and only when the mission was not already claimed.
        DataManager.instance.ClaimedMission(today.id);
        HomeScene.Instance.UpdateNotiDailyMission();
    }
}
