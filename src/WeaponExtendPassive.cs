/*
 * Popup listing weapon passives that can be chained to the weapon currentID. SpawnBtnExtendPassive
 * builds one WeaponPassiveItem per user weapon and sorts them by InitialID. Show stores the ID and
 * toggles the panel; OnEnable then rebuilds queueDontShow and walks the list, hiding the queued
 * IDs. A chain click either shows a blocking popup or raises OnExchangeCard, and then closes the
 * panel. Update closes the panel on any mouse press outside its rect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponExtendPassive : ExtendPanelPassiveBase
{
    [Header("Other")]
    [SerializeField]
    private RectTransform rectBtnContainer;

    [SerializeField]
    private List<WeaponPassiveItem> listPassive;

    /// <summary>
    /// Holds the IDs to hide, in ascending order; ShowListPassive consumes it, so it must be
    /// rebuilt before each listing.
    /// </summary>
    private Queue<int> queueDontShow;

    [SerializeField]
    private int currentID;

    private bool exist2Weapon;

    public Action<PassiveWeaponDataBase> OnExchangeCard;

    private GWeaponData userData => DataManager.instance.UserWeaponData;

    private void Awake()
    {
        queueDontShow = new Queue<int>();
    }

    private void OnEnable()
    {
        UpdateListDontShow();

        ShowListPassive();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && gameObject.activeInHierarchy &&
            !RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), Input.mousePosition,
                                                               Camera.main))
        {
            gameObject.SetActive(false);
        }
    }

    protected override void ShowListPassive()
    {
        base.ShowListPassive();

        // queue is the same object as queueDontShow, so each Dequeue empties the field.
        var queue = queueDontShow;

        foreach (var item in listPassive)
        {
            // Works like a merge: listPassive and the queue are both ascending, so one Peek per
            // item is enough. For example, items 1,2,3,4 with queue 2,4 show 1 and 3 and hide 2
            // and 4.
            if (queue.Count > 0 && item.PassiveData.InitialID == queue.Peek())
            {
                item.gameObject.SetActive(false);
                queue.Dequeue();
            }
            else
            {
                item.gameObject.SetActive(true);
            }
        }

        // Recomputed on each listing and read later by the chain-button callbacks.
        exist2Weapon = passiveM.WeaponDontLostPassiveCount() <= 2;
    }

    private void UpdateListDontShow()
    {
        queueDontShow.Clear();

        var weaponPack = passiveM.GetPackPassiveWea(currentID);
        // With no pack, the queue stays empty and every item is shown.
        if (weaponPack == null) return;

        var currentLevel = userData.GetWeapon(currentID).currentLevel;

        // The current weapon is always hidden, and so are the pack's ID2 and ID3 when positive.
        queueDontShow.Enqueue(currentID);

        if (weaponPack.ID2 > 0) queueDontShow.Enqueue(weaponPack.ID2);
        if (weaponPack.ID3 > 0) queueDontShow.Enqueue(weaponPack.ID3);

        foreach (var child in listPassive)
        {
            var id = child.PassiveData.InitialID;

            if (queueDontShow.Contains(id))
                continue;

            if (passiveM.IsWeaLostPassive(id) || passiveM.IsWeaHasOtherPassive(id))
            {
                queueDontShow.Enqueue(id);

                continue;
            }

            var passiveLevel = userData.GetWeapon(id).currentLevel;

            // Hidden when unleveled or above the current weapon's level: with currentLevel 3,
            // levels 0 and 5 hide, while 2 and 3 show.
            if (passiveLevel < 1 || currentLevel < passiveLevel)
            {
                queueDontShow.Enqueue(id);
            }
        }

        // Sorted ascending to match the order of listPassive for the walk in ShowListPassive.
        queueDontShow = new Queue<int>(queueDontShow.OrderBy(x => x));
    }

    public override void Show(int currentID)
    {
        base.Show(currentID);

        if (userData == null) return;

        this.currentID = currentID;
        // Toggles the panel: calling Show again while it is open closes it. Opening runs OnEnable
        // after currentID has already been set.
        gameObject.SetActive(!gameObject.activeInHierarchy);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SpawnBtnExtendPassive(WeaponPassiveItem btnPrefab)
    {
        listPassive = new List<WeaponPassiveItem>();

        for (var i = 0; i < userData.Datas.Count; i++)
        {
            var go = btnPrefab.Spawn(rectBtnContainer);
            go.transform.localScale = Vector3.one;

            var index = i;

            var passiveWeapon = userData.GetPassiveWeapon(userData.Datas[index].n_Id);

            // Set before UpdateContent so the PassiveData setter leaves btnMoreInfo untouched.
            go.isExtendPassive = true;
            go.UpdateContent(passiveWeapon);
            go.AssignEventChainButton(() =>
            {
                if (exist2Weapon)
                {
                    Popup.Instance.ShowConfirmPopup(() => { Popup.Instance.HideAll(); },
                                                    "This can not be done. You need 2 swords to fight the enemies. Craft more swords and try again.",
                                                    true,
                                                    "噢!",
                                                    true);
                }
                else
                {
                    // OnExchangeCard must be assigned, or this call throws.
                    OnExchangeCard(passiveWeapon);
                }

                // Closes the panel in both branches.
                Hide();
            }, false);

            listPassive.Add(go);
        }

        // Ordering by InitialID is what the single-pass match in ShowListPassive relies on.
        listPassive = listPassive.OrderBy(x => x.PassiveData.InitialID).ToList();
    }
}
