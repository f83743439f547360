/*
 * The pet bag: one pet at a time, stepped through with the info panel's arrows, to craft, upgrade or equip.
 */
using Sydelio.Common;
using TMPro;
using UnityEngine;

namespace UICommon
{
    public class PetBagPanel : MonoFrame
    {
        public InventoryLeftPanelInfo InventoryLeftPanelInfo;

        [Header("Stats")]
        [SerializeField] private TextMeshProUGUI txtHP;
        [SerializeField] private TextMeshProUGUI txtCritPercent;
        [SerializeField] private TextMeshProUGUI txtDmgCrit;
        [SerializeField] private TextMeshProUGUI txtExtraDmg;
        [SerializeField] private TextMeshProUGUI txtCost;
        [SerializeField] private MaterialPackContent materialPackContent;

        [Header("Buttons")]
        [SerializeField] private ButtonBase btnUpgrade;
        [SerializeField] private ButtonBase btnEquip;

        /// <summary>
        /// An index into petDatas.Datas. CurrentPet needs the list to hold at least one pet.
        /// </summary>
        private int currentIndex;

        private GListPetData petDatas
        {
            get { return DataManager.instance.UserPetData.ListData; }
        }

        private PetInfor CurrentPet
        {
            get { return petDatas.Datas[currentIndex]; }
        }

        private void Awake()
        {
            // The info panel's arrows step one pet forward or back.
            InventoryLeftPanelInfo.OnNextInventory = () => ChangePet(1);
            InventoryLeftPanelInfo.OnPreInventory = () => ChangePet(-1);
            btnUpgrade.onClick.AddListener(OnUpgradeClicked);
            btnEquip.onClick.AddListener(OnEquipClicked);
        }

        public override void Show(object data = null, bool animated = true)
        {
            base.Show(data, animated);
            var index = petDatas.Datas.FindIndex(x => x.ID == PrefData.CurrentPetID);
            // Opens on the equipped pet, or on the first pet when the equipped id is not in the
            // list.
            currentIndex = index < 0 ? 0 : index;
            UpdateView();
        }

        private void ChangePet(int dir)
        {
            // Clamped rather than wrapped, so next on the last pet stays on it.
            currentIndex = Mathf.Clamp(currentIndex + dir, 0, petDatas.Datas.Count - 1);
            UpdateView();
        }

        private void UpdateView()
        {
            var pet = CurrentPet;
            InventoryLeftPanelInfo.UpdatePetInfo(pet.Name, pet.MaxSkinReach.ImageName);
            // Stars are level plus one, so an uncrafted pet at level -1 shows 0 stars.
            InventoryLeftPanelInfo.UpdateStars(pet.currentLevel + 1);

            // An uncrafted pet has no current level, so the view shows the stats of the next
            // level, which crafting grants.
            var levelInfor = pet.CurrentLevelInfor ?? pet.NextLevelInfor;
            txtHP.text = "+" + levelInfor.HP;
            txtCritPercent.text = "+" + levelInfor.CritPercent + "%";
            txtDmgCrit.text = "+" + levelInfor.DmgCrit + "%";
            txtExtraDmg.text = "+" + levelInfor.ExtraCharDmg;

            var next = pet.NextLevelInfor;
            // At the last level there is no next level, so the upgrade button and the cost are
            // hidden.
            btnUpgrade.gameObject.SetActive(next != null);
            txtCost.gameObject.SetActive(next != null);
            if (next != null)
            {
                // A level below 0 means the pet is not crafted yet, so the button crafts it
                // instead of upgrading.
                btnUpgrade.SetTitle(pet.currentLevel < 0 ? "制作" : "升级");
                txtCost.text = next.Cost.ToString();
                materialPackContent.Update3Materials(pet.MaterialNeedNext);
            }
            else
            {
                materialPackContent.gameObject.SetActive(false);
            }

            // Only a crafted pet can be equipped. The button is disabled for the pet already in
            // use.
            btnEquip.gameObject.SetActive(pet.currentLevel > -1);
            btnEquip.SetState(pet.ID != PrefData.CurrentPetID);
        }

        private void OnUpgradeClicked()
        {
            var pet = CurrentPet;
            // The same button crafts or upgrades according to the level. A false result leaves the
            // view and effects unchanged.
            var result = pet.currentLevel < 0
                ? DataManager.instance.CraftPet(pet.ID)
                : DataManager.instance.UpgradePet(pet.ID, false);
            if (!result) return;

            UpdateView();
            InventoryLeftPanelInfo.PlayUpgradeEffect();
            NotificationText.Instance.Show("升级成功", NotificationText.NoticeType.Info);
        }

        private void OnEquipClicked()
        {
            // The choice is saved first, then OnEquipPet is sent, then the view is redrawn so the
            // equip button reflects it.
            DataManager.instance.SetSkinWasEquiped(CurrentPet.ID);
            EventDispatcher.Dispatch(EventKey.OnEquipPet, null);
            UpdateView();
        }
    }
}
