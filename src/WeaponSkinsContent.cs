/*
 * Skin picker for the weapon currently being viewed. OnChangeInventoryData stores the weapon,
 * grows or hides the pooled skin buttons to match its skin list, refreshes each card and reselects
 * the current skin. SelectCard then moves the highlight and updates the bag's info panel. It
 * either saves an owned skin as current or shows the coin or gem unlock button with its price.
 * Data reloads on enable and whenever the weapon-skin-unlocked event fires.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Sydelio.Common;

public class WeaponSkinsContent : InventorySkinsContent
{

    [SerializeField] private WeaponBagPanel weaponBagPanel;
    private WeaponInfor weaponInfo;
    private Color colorNotEnough;
    /// <summary>
    /// Holds the selected card's skin id; the unlock buttons send it to DataManager.
    /// </summary>
    [SerializeField] private int currentSkinID = -1;

    #region BIND VARIABLE
    private GWeaponData userWeaponData { get { return DataManager.instance.UserWeaponData; } }
    #endregion

    #region UNITY_CALL_BACK

    public override void Awake()
    {
        base.Awake();
        // Colour for price text the player cannot afford.
        colorNotEnough = Utilities.hexToColor("DA4823FF");
        // Removed in OnDestroy so a destroyed panel is not called back.
        EventDispatcher.AddListener(EventKey.OnNewWeaponSkinUnlocked, ReloadInventoryData);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnNewWeaponSkinUnlocked, ReloadInventoryData);
    }

    private void OnEnable()
    {
        ReloadInventoryData();
    }

    private void OnDisable()
    {
    }

    #endregion

    #region INITIALIZE FUNCTION
    private void ReloadInventoryData()
    {
        // There is nothing to reload until a weapon has been supplied.
        if (weaponInfo == null) {
            return;
        }

        OnChangeInventoryData(weaponInfo);
    }
    /// <summary>
    /// Called When InventoryScroll updated or user chang inventory weapon
    /// </summary>
    /// <param name="weaponInfor"></param>
    public void OnChangeInventoryData(WeaponInfor weaponInfor)
    {
        weaponInfo = weaponInfor;
        currentSkinID = weaponInfo.CurrentSkinId;

        // While the panel is hidden, only the data is stored; OnEnable reloads it once the panel
        // shows.
        if (!gameObject.activeInHierarchy) return;
        var listSkinData = weaponInfo.ListWeaponSkin;
        if (listBtnSkinItem == null || listSkinData == null) return;
        // A positive value means there are more skins than buttons, so new buttons are spawned;
        // otherwise the surplus is hidden. With 5 buttons and 3 skins the value is -2, and indices
        // 4 and 3 are hidden.
        var countNewSkinSpawn = listSkinData.Count - listBtnSkinItem.Count;
        if (countNewSkinSpawn > 0) SpawnBtnSkinItem(countNewSkinSpawn);
        else
        {
            for (int i = listBtnSkinItem.Count - 1; i >= listBtnSkinItem.Count + countNewSkinSpawn; i--)
                listBtnSkinItem[i].gameObject.SetActive(false);
        }

        // activate and update skin card status
        for (int i = 0; i < listSkinData.Count; i++)
        {
            listBtnSkinItem[i].gameObject.SetActive(true);
            listBtnSkinItem[i].GetComponent<WeaponSkinsItem>().UpdateStateButton(listSkinData[i], listSkinData[i].IsOwn, false, listSkinData[i].Name);
        }
        SelectCurrentSkin();
    }

    private void SelectCurrentSkin()
    {
        var btnSelect = listBtnSkinItem.Find((x) =>
        {
            // A CurrentSkinId of 0 selects skin id 1.
            return x.GetComponent<WeaponSkinsItem>().Data.Id == (weaponInfo.CurrentSkinId == 0 ? 1 : weaponInfo.CurrentSkinId);
        });
        SelectCard(btnSelect);
    }

    public override void AssignEventToButton()
    {
        base.AssignEventToButton();
        btnUnlockCoin.onClick.AddListener(() =>
        {
            // Both buttons unlock the selected skin. The listener added in Awake refreshes the
            // cards when the unlocked event fires.
            DataManager.instance.UnlockWeaponSkin(weaponInfo.n_Id, currentSkinID, SMCurreny.Coin);
        });
        btnUnlockGem.onClick.AddListener(() =>
        {
            DataManager.instance.UnlockWeaponSkin(weaponInfo.n_Id, currentSkinID, SMCurreny.Diamond);
        });
    }
    #endregion
    protected override void SelectCard(ButtonBase btnSkin)
    {
        // The base call records the card's index in the button list.
        base.SelectCard(btnSkin);
        var item = btnSkin.GetComponent<WeaponSkinsItem>();
        item.SelectButton(true);
        currentSkinID = item.Data.Id;
        weaponBagPanel.infoPanel.ChangeSkinWeapon(item.Data.Name, Global.Instance.SpriteCache.GetSwordSprite(weaponInfo.n_Id, item.Data.Id));
        // deactive all skin item button
        for (int i = 0; i < listBtnSkinItem.Count; i++)
        {
            // Every other card is unselected, so only one stays highlighted.
            if (listBtnSkinItem[i] != btnSkin)
                listBtnSkinItem[i].GetComponent<WeaponSkinsItem>().SelectButton(false);
        }

        // The shared highlight moves under the chosen card, behind its content, at its centre.
        imgSelectedCard.transform.SetParent(btnSkin.transform);
        imgSelectedCard.gameObject.SetActive(true);
        imgSelectedCard.transform.SetAsFirstSibling();
        imgSelectedCard.transform.localScale = Vector3.one;
        imgSelectedCard.transform.localPosition = Vector3.zero;

        var listSkin = weaponInfo.ListWeaponSkin;
        // Without a skin list, neither unlock button is offered.
        if (listSkin == null)
        {
            btnUnlockCoin.gameObject.SetActive(false);
            btnUnlockGem.gameObject.SetActive(false);
            return;
        }

        var currentWeaponSkin = listSkin.Find(x => x.Id == currentSkinID);
        // Default or owned skins need no purchase, so choosing one saves it as the weapon's
        // current skin. This also happens when a reload reselects it.
        if (item.Data.IsDefaultSkin || currentWeaponSkin.IsOwn)
        {
            btnUnlockCoin.gameObject.SetActive(false);
            btnUnlockGem.gameObject.SetActive(false);
            DataManager.instance.SaveCurrentWeaponSkin(weaponInfo.n_Id, currentWeaponSkin.Id);
            EventDispatcher.Dispatch(EventKey.OnUpdateAchievement, null);
        }

        else
        {
            switch (item.Data.currency)
            {
                case SMCurreny.Coin:
                    btnUnlockGem.gameObject.SetActive(false);
                    btnUnlockCoin.gameObject.SetActive(true);
                    var coinText = btnUnlockCoin.GetComponentInChildren<TMPro.TextMeshProUGUI>();
                    // The coin price uses ToKFormat while the gem price is plain. The text turns
                    // the not-enough colour when the balance is below the skin's cost.
                    coinText.text = item.Data.Cost.ToKFormat();
                    var checkCoin = PrefData.CurrentCoin >= currentWeaponSkin.Cost;
                    coinText.color = checkCoin ? Color.white : colorNotEnough;
                    break;
                case SMCurreny.Diamond:
                    btnUnlockCoin.gameObject.SetActive(false);
                    btnUnlockGem.gameObject.SetActive(true);
                    var gemText = btnUnlockGem.GetComponentInChildren<TMPro.TextMeshProUGUI>();
                    gemText.text = item.Data.Cost.ToString();
                    var checkGem = PrefData.CurrentGem >= currentWeaponSkin.Cost;
                    gemText.color = checkGem ? Color.white : colorNotEnough;
                    break;
                // Any other currency hides both unlock buttons.
                default:
                    btnUnlockGem.gameObject.SetActive(false);
                    btnUnlockCoin.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
