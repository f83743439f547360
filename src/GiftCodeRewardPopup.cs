/*
 * The popup of a received gift (gift code, mail, limited pack): it grants each material and hero of the
 * GiftReward given as data, then shows them (Level counts stars, so Level 1 is the first level).
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class GiftCodeRewardPopup : MonoFrame
{
    [SerializeField] private Transform container;
    [SerializeField] private MaterialRewardItem materialPrefab;
    [SerializeField] private Image characterPrefab;

    public override void Show(object data = null, bool animated = true)
    {
        base.Show(data, animated);
        // The container is cleared before the null check, so data that is null or not a GiftReward
        // leaves an empty popup instead of stale icons.
        container.ClearChilds();

        var reward = data as GiftReward;
        if (reward == null) return;

        // Materials and Characters may each be null; a null section is skipped both here and in
        // ShowItems.
        if (reward.Materials != null)
        {
            foreach (var material in reward.Materials)
            {
                DataManager.instance.OwnedMaterials.AddItem(material.Id, material.Amount, SMScene.None);
            }
        }

        if (reward.Characters != null)
        {
            foreach (var character in reward.Characters)
            {
                GrantCharacter(character);
            }
        }

        // ShowItems only draws the rewards. Granting happens above on every Show call, so showing
        // the same data twice grants it twice.
        ShowItems(reward);
        if (Global.Instance.GameMode == GameMode.Tutorial)
        {
            // The tutorial's newbie pack: the guide points at this popup's close button next.
            Singleton<TutorialControlUI>.Instance.SetOtherCanvas(closeButton.gameObject, TutorialControlUI.otherCanvas.claimGiftcode);
        }
    }

    private void ShowItems(GiftReward reward)
    {
        if (reward.Materials != null)
        {
            foreach (var material in reward.Materials)
            {
                var item = materialPrefab.Spawn(container);
                item.transform.localScale = Vector3.one;
                item.Init(material.Id, material.Amount);
            }
        }

        if (reward.Characters != null)
        {
            foreach (var character in reward.Characters)
            {
                var icon = characterPrefab.Spawn(container);
                icon.transform.localScale = Vector3.one;
                // A skin id of zero or below falls back to skin 1 for the icon.
                icon.sprite = Global.Instance.SpriteCache.GetCharacterIconSprite(character.ID, character.SkinID > 0 ? character.SkinID : 1);
            }
        }
    }

    private void GrantCharacter(CharacterSimpleInfo character)
    {
        var infor = DataManager.instance.GetCharacter(character.ID);
        // An unknown hero id grants nothing, but ShowItems still draws its icon.
        if (infor == null) return;

        if (!infor.IsOwn)
        {
            // An unowned hero is unlocked first, so the upgrades below apply to an owned hero.
            DataManager.instance.UnLockCharacter(infor, SMCurreny.Coin, true);
        }

        // The loop counter starts from the current level and stops at Level - 1, so currentLevel 1
        // and Level 4 run two upgrades. A hero already at or above that level is never lowered.
        for (var level = infor.currentLevel; level < character.Level - 1; level++)
        {
            DataManager.instance.UpgradeCharacter(infor, SMCurreny.Coin, true);
        }

        if (character.SkinID > 0)
        {
            // currentLevel is read after the upgrades, so the saved skin keeps the new level.
            DataManager.instance.SaveCharacter(character.ID, character.SkinID, infor.currentLevel);
        }
    }
}
