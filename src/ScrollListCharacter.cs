/*
 * The hero bag's list: every hero of the hero data that the shop shows. The selected hero goes to
 * the info panel (stars, name, the skeleton of its current skin) and to the stats and skins tabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollListCharacter : ScrollListInventory<CharacterInfor>
{
    [SerializeField] private CharacterBagPanel characterBagPanel;

    protected override List<CharacterInfor> GetDatas()
    {
        return DataManager.instance.UserCharData.ListData.Datas.FindAll(x => x.IsShow);
    }

    protected override Sprite GetIcon(CharacterInfor data)
    {
        return Global.Instance.SpriteCache.GetCharacterIconSprite(data.ID, data.CurrentSkinId);
    }

    protected override void OnSelected(CharacterInfor data)
    {
        var skin = data.ListSkin.Find(x => x.Id == (data.CurrentSkinId == 0 ? 1 : data.CurrentSkinId));
        characterBagPanel.inforPanel.UpdateCharacterInfo(data.currentLevel + 1, data.Name, skin.ImageName);

        var extendContent = characterBagPanel.extendContent;
        extendContent.OnOpenCurrentContent();
        extendContent.StatsContent.OnChangeInventoryData(data);
        extendContent.SkinsContent.OnChangeInventoryData(data);
    }
}
