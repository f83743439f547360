/*
 * Drives the shop, bag, map and mini-mode screens end to end through button taps, after
 * BootReturning sets up a returning player. Tap reads a button by field name, invokes it only when
 * it is interactable, steps frames and fails on any engine exception, so each step both acts and
 * checks. Give, Pick and Materials seed the exact crafting materials, select a list card by id,
 * and total owned materials for before-and-after reward checks. Currencies are set to exactly a
 * price, so an asserted zero balance proves the whole price was charged.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Derives from GameTest, which supplies BootReturning, Relaunch, Field, Set, Notice and Equipment
/// used throughout.
/// </summary>
public class ShopAndBagsTests : GameTest
{
    /// <summary>The player's tap on a button that the owner holds.</summary>
    private static void Tap(object owner, string button, int frames = 5)
    {
        // Reads the owner's field of that name as a Button and hands it to the overload below with
        // the same frame count.
        Tap(Field<UnityEngine.UI.Button>(owner, button), frames);
    }

    /// <summary>A tap on a shown button; one that is not interactable ignores it, as Unity's does.</summary>
    private static new void Tap(UnityEngine.UI.Button button, int frames = 5)
    {
        // Invoking onClick directly would also work on a button the player cannot see, so a hidden
        // one fails the test with its name.
        Assert.True(button.gameObject.activeInHierarchy, button.name + " is not shown");
        // A disabled button is skipped without failing, so a test can tap a refused action, such
        // as open now without gems, and then assert that nothing changed.
        if (button.interactable)
        {
            button.onClick.Invoke();
        }

        // Frames are stepped either way so popups, coroutines and per-frame updates settle before
        // the caller asserts; five by default, 10 or 60 where animations run longer.
        EngineHost.Step(frames);
        // An exception logged during the tap or its frames fails the test at the tap that caused
        // it.
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// Adds each of the up to three materials a recipe needs, in exactly the needed quantity, so
    /// spending them leaves zero.
    /// </summary>
    private static void Give(MaterialCraftInfo need)
    {
        var data = DataManager.instance;
        // An empty id marks an unused material slot and adds nothing.
        if (need.FirstMatId != string.Empty)
        {
            data.OwnedMaterials.AddItem(data.GetMaterial(need.FirstMatId), need.FirstMatQuantity);
        }

        if (need.SecondMatId != string.Empty)
        {
            data.OwnedMaterials.AddItem(data.GetMaterial(need.SecondMatId), need.SecondMatQuantity);
        }

        if (need.ThirdMatId != string.Empty)
        {
            data.OwnedMaterials.AddItem(data.GetMaterial(need.ThirdMatId), need.ThirdMatQuantity);
        }
    }

    /// <summary>Taps the card of the sword (or hero) with that id in a bag's list.</summary>
    private static void Pick<T>(ScrollListInventory<T> list, int id)
    {
        // Reads the list's items field; each card's Data is either a sword or a hero.
        var items = Field<System.Collections.Generic.List<InventoryItem<T>>>(list, "items");
        // Swords keep their id in n_Id and heroes in ID, so the field name is chosen by type;
        // First throws when no card has the id, which fails the test.
        var item = items.First(i => (int)i.Data.GetType().GetField(i.Data is WeaponInfor ? "n_Id" : "ID").GetValue(i.Data) == id);
        // Ten frames let the bag show the picked card's detail content.
        Tap(item.GetComponent<ButtonBase>(), 10);
    }

    private static int Materials()
    {
        // Sums the counts of all owned material stacks, so a reward shows as a rise in the total
        // whichever materials it drops.
        return DataManager.instance.OwnedMaterials.items.Sum(m => m.Count);
    }

    [Fact]
    public void ShopChestsFreeAfterItsTimerForCoinsAndGems()
    {
        BootReturning();
        Tap(HomeScene.Instance, "btnShop");
        Tap(Menu.Instance.ShopPanel, "btnChestTab");
        // The cards are gathered once and reused for the free, coin and gem chests below.
        var chests = Field<Transform>(Menu.Instance.ShopPanel, "chestContainer").GetComponentsInChildren<ChestItem>();
        var free = chests.First(c => c.chestInfo.Cost == 0);
        Assert.True(free.btnFree.interactable);
        var before = Materials();
        // The card's free button opens a popup, and that popup's own free button opens the chest.
        Tap(free, "btnFree");
        Tap(Popup.Instance.CurrentFrame, "btnFree");
        Assert.False(free.btnFree.interactable);

        // The popup shows each material in turn with its next button, then closes.
        var open = Assert.IsType<OpenChestPopup>(Popup.Instance.CurrentFrame);
        // Four seconds let the opening finish and the rewards land before the total is compared.
        EngineHost.RunFor(4f);
        Assert.True(Materials() > before);
        // listMat holds one entry per distinct dropped material, so count is the number of screens
        // to page through.
        var count = Field<System.Collections.IDictionary>(open, "listMat").Count;
        var names = new System.Collections.Generic.List<string>();
        // The loop makes count + 1 taps and reads a name after each, yet exactly count distinct
        // names must appear, so the tap past the last material must show no new name and must
        // leave the chest detail popup current.
        for (var i = 0; i <= count; i++)
        {
            Tap(Field<UnityEngine.UI.Button>(open, "btnGray"), 60);
            names.Add(Field<TMPro.TextMeshProUGUI>(open, "txtMaterialName").text);
        }

        Assert.Equal(count, names.Distinct().Count());
        Assert.IsType<ChestDetailPopup>(Popup.Instance.CurrentFrame);

        // The card counts its hour down, then the chest is free again.
        PrefData.FreeChestTime -= 1900;
        EngineHost.Step();
        Assert.StartsWith("28 : ", free.txtBtnFreeTimeCountDown.text);
        // Another 1700 seconds use up the hour, and one frame enables the free button again.
        PrefData.FreeChestTime -= 1700;
        EngineHost.Step();
        Assert.True(free.btnFree.interactable);

        // A coin chest is any paid chest not priced in gems; giving exactly its cost lets a zero
        // balance prove it was charged in full.
        var coinChest = chests.First(c => c.chestInfo.Cost > 0 && !c.chestInfo.IsGemCost);
        PrefData.UpdateCoin(coinChest.chestInfo.Cost);
        before = Materials();
        Tap(coinChest, "btnBuy");
        Tap(Popup.Instance.CurrentFrame, "btnBuy");
        EngineHost.RunFor(4f);
        Assert.Equal(0, PrefData.CurrentCoin);
        Assert.True(Materials() > before);

        // The gold chest, for gems, gives as many materials as its details tell.
        var gemChest = chests.First(c => c.chestInfo.Id == 4);
        // With no gems, buy leads to a confirm popup instead of the chest details.
        Tap(gemChest, "btnBuy");
        Assert.IsType<ConfirmPopup>(Popup.Instance.CurrentFrame);
        PrefData.UpdateGem(gemChest.chestInfo.Cost);
        before = Materials();
        // With the cost in gems, the same button opens the details popup, and that popup's buy
        // button spends them.
        Tap(gemChest, "btnBuy");
        var detail = Assert.IsType<ChestDetailPopup>(Popup.Instance.CurrentFrame);
        Tap(detail, "btnBuy");
        EngineHost.RunFor(4f);
        Assert.Equal(0, PrefData.CurrentGem);
        // txtAmountTotal reads "x" and then a count, so it must match the number of materials
        // gained, e.g. "x5" for a rise of five.
        Assert.Equal(Field<TMPro.TextMeshProUGUI>(detail, "txtAmountTotal").text, "x" + (Materials() - before));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GiftCodeOfTheShopGrantsAServerCodeOnceAndRefusesASpentOrBadOne()
    {
        BootReturning();
        // The game hides the gift-code tab's button; the tab is opened as the game opens it.
        Menu.Instance.ShowShopPanel(ShopPanel.Tab.Gifcode);
        EngineHost.Step(2);
        // The gift-code panel is a component on the shop's giftCodeGroup object.
        var panel = Field<GameObject>(Menu.Instance.ShopPanel, "giftCodeGroup").GetComponent<PanelGiftCode>();
        var input = Field<TMPro.TMP_InputField>(panel, "inputCode");
        // A refused code shows its message on this label of NotificationText.
        var notice = Field<TMPro.TMP_Text>(NotificationText.Instance, "txtMessage");
        var before = DataManager.instance.GetOwnedMaterialCount("m1-1");
        // An empty input must do nothing visible: no popup and no notice, unlike a wrong code.
        Tap(panel, "btnOK");
        Assert.Null(Popup.Instance.CurrentFrame);
        Assert.Equal(string.Empty, notice.text);

        input.text = "swordman2020";
        Tap(panel, "btnOK");
        // The code grants five of material m1-1 and then shows the reward popup.
        Assert.Equal(before + 5, DataManager.instance.GetOwnedMaterialCount("m1-1"));
        Assert.IsType<GiftCodeRewardPopup>(Popup.Instance.CurrentFrame);

        // The server remembers the spent code when the app starts again.
        Relaunch();
        // After Relaunch, the panel, its input and the notice label are new objects, so each is
        // looked up again.
        BootReturning();
        Menu.Instance.ShowShopPanel(ShopPanel.Tab.Gifcode);
        EngineHost.Step(2);
        panel = Field<GameObject>(Menu.Instance.ShopPanel, "giftCodeGroup").GetComponent<PanelGiftCode>();
        input = Field<TMPro.TMP_InputField>(panel, "inputCode");
        notice = Field<TMPro.TMP_Text>(NotificationText.Instance, "txtMessage");
        // A code already spent and one that never existed get the same refusal message.
        foreach (var code in new[] { "swordman2020", "NOSUCHCODE" })
        {
            // The notice is cleared first, so each pass proves its own message.
            notice.text = string.Empty;
            input.text = code;
            Tap(panel, "btnOK");
            Assert.Equal("Invalid GiftCode", notice.text);
        }

        // Neither refusal granted anything: the count is still the one from the first use.
        Assert.Equal(before + 5, DataManager.instance.GetOwnedMaterialCount("m1-1"));
    }

    [Fact]
    public void ShopPacksFailUnpaidAndChargeTheirGemPrice()
    {
        BootReturning();
        Tap(HomeScene.Instance, "btnShop");
        var shop = Menu.Instance.ShopPanel;
        // Exactly one newbie card is expected; one tap marks newbie_pack owned and disables its
        // button.
        var newbie = Assert.Single(shop.GetComponentsInChildren<NewbieCell>());
        Tap(newbie._btnBuy);
        Assert.True(PrefData.IsOwnedPack("newbie_pack"));
        Assert.False(newbie._btnBuy.interactable);

        // The character tab shows character cards, while no chest or gem-coin cards stay active.
        Tap(shop, "btnCharacterTab");
        Assert.NotEmpty(shop.GetComponentsInChildren<CharacterItem>());
        Assert.Empty(shop.GetComponentsInChildren<ChestItem>());
        Assert.Empty(shop.GetComponentsInChildren<GemCoinItem>());

        Tap(shop, "btnGemCoinTab");
        // The first gem-coin card is used; its info holds the two gem amounts whose sum the paid
        // purchase must add.
        var pack = Field<Transform>(shop, "gemCoinContainer").GetComponentInChildren<GemCoinItem>();
        var info = Field<SMShopCoinGem>(pack, "info");
        // The store does not pay yet, so the purchase fails with no gems added and a failure
        // notice.
        Tap(pack, "btnBuy");
        Assert.Equal(0, PrefData.CurrentGem);
        Assert.Equal("推送失败!", Notice());
        // Once the store pays, the same tap succeeds and adds IntValue1 plus IntValue2 gems.
        UnityEngine.Purchasing.StandInStore.Paid = true;
        Tap(pack, "btnBuy");
        Assert.Equal(info.IntValue1 + info.IntValue2, PrefData.CurrentGem);

        // The server opens the limited packs: the shop loads them when its settings arrive. (ShopPanel.Update
        // hides the limited tab each frame, so its item is pressed without the tab shown.)
        Global.Instance.GameConfig.LimitedPackEnable = true;
        shop.UpdateIAPSale();
        // Passing true includes inactive objects, which is needed because the limited tab stays
        // hidden; the diamond-priced pack is chosen.
        var limited = Field<LimitedPackTab>(shop, "limitedPackTab").GetComponentsInChildren<LimitedPackItem>(true)
            .First(i => Field<LimitedPackInfo>(i, "info").currency == SMCurreny.Diamond);
        // Its countdown ticks each second: an hour and five seconds left reads 01:00:05.
        Set(limited, "totalTimeLeft", 3606.0);
        EngineHost.RunFor(1f);
        Assert.EndsWith("01:00:05", Field<TMPro.TextMeshProUGUI>(limited, "txtTimeLeftCoundown").text);
        // The price is cast to int, and UpdateGem is given the difference from the current
        // balance, which brings the gems to exactly the price.
        var price = (int)Field<LimitedPackInfo>(limited, "info").price;
        PrefData.UpdateGem(price - PrefData.CurrentGem);
        // The buy button is invoked directly instead of through Tap, because its tab is hidden and
        // Tap requires a shown button.
        Field<ButtonBase>(limited, "btnBuy").onClick.Invoke();
        EngineHost.Step(5);
        Assert.Equal(0, PrefData.CurrentGem);
        Assert.True(DataManager.instance.GetCharacter(Field<LimitedPackInfo>(limited, "info").characterID).IsOwn);
        // A limited pack that has been bought cannot be bought again.
        Assert.False(Field<ButtonBase>(limited, "btnBuy").interactable);
    }

    [Fact]
    public void SwordBagCraftOpenNowSkipUpgradeSkinAndPassive()
    {
        BootReturning();
        var data = DataManager.instance;
        // Sword 3 starts unowned with a craft of 3600 seconds, one hour.
        var sword = data.GetWeapon(3);
        Assert.False(data.IsOwnedWeapon(3));
        Assert.Equal(3600, sword.CraftDuration);
        // The unlock materials and the first level's sword spells are given exactly, so starting
        // the craft must leave both at zero.
        Give(sword.UnlockMaterial);
        PrefData.UpdateSpellsSword(sword.LevelInfors[0].Cost);
        var bag = Menu.Instance.WeaponBagPanel;
        Tap(HomeScene.Instance, "btnSwordBag");
        Pick(bag.scroll, 3);
        var craft = bag.extendContent.CraftContent;
        // Crafting takes the cost at once but only starts the timer; the sword is not owned yet.
        Tap(craft, "btnCraft");
        Assert.False(data.IsOwnedWeapon(3));
        Assert.Equal(0, PrefData.CurrentSpellsSword);
        Assert.Equal(0, data.GetOwnedMaterialCount(sword.UnlockMaterial.FirstMatId));

        // One skip is recorded for sword 3, and the gems still needed to finish come to 75.
        Tap(craft, "btnSkip");
        Assert.Equal(1, PrefData.GetWeaponCraftingReduceTimes(3));
        Assert.Equal(75, sword.GetGemRemainToSkip());
        // Without the gems, open now is refused; the craft ends by itself on the clock, with the bag open.
        Tap(craft, "btnOpenNow");
        Assert.False(data.IsOwnedWeapon(3));
        // Moving the craft's stored time back the full 3600 seconds finishes it; five frames let
        // the open bag notice and grant the sword.
        PrefData.SetWeaponCrafting(3, PrefData.GetWeaponCrafting(3) - 3600);
        EngineHost.Step(5);
        Assert.Empty(EngineHost.Exceptions);
        Assert.True(data.IsOwnedWeapon(3));

        var stats = bag.extendContent.StatsContent;
        // Level 1 costs the second LevelInfors entry, and its materials and spells are again given
        // exactly.
        Give(sword.UpgradeMaterial);
        PrefData.UpdateSpellsSword(sword.LevelInfors[1].Cost);
        Tap(stats, "btnUpgrade");
        Assert.Equal(1, data.GetWeapon(3).currentLevel);
        Assert.Equal(0, PrefData.CurrentSpellsSword);

        // BtnTabs[1] switches to the skins content and BtnTabs[0] back to the stats content.
        Tap(bag.extendContent.BtnTabs[1]);
        var skins = bag.extendContent.SkinsContent;
        var skin = sword.ListWeaponSkin.First(k => k.currency == SMCurreny.Diamond);
        // Skin buttons follow the order of ListWeaponSkin, so the skin's index picks its card.
        var skinCard = Field<System.Collections.Generic.List<ButtonBase>>(skins, "listBtnSkinItem")[sword.ListWeaponSkin.IndexOf(skin)];
        // The first tap selects the skin for the gem unlock; the second tap, after unlocking,
        // equips it.
        Tap(skinCard);
        PrefData.UpdateGem(skin.Cost);
        Tap(skins, "btnUnlockGem");
        Assert.True(data.GetWeapon(3).ListWeaponSkin.First(k => k.Id == skin.Id).IsOwn);
        Tap(skinCard);
        Assert.Equal(skin.Id, data.GetWeapon(3).CurrentSkinId);
        Assert.Equal(0, PrefData.CurrentGem);

        // The first extra passive slot opens at the fifth level; sword 2 (at level 2) lends its passive.
        Tap(bag.extendContent.BtnTabs[0]);
        // currentLevel counts from 0 (the first upgrade gave 1), so looping until it reaches 4
        // gets to the fifth level, each pass paying exactly the next level's cost.
        while (sword.currentLevel < 4)
        {
            Give(sword.UpgradeMaterial);
            PrefData.UpdateSpellsSword(sword.LevelInfors[sword.currentLevel + 1].Cost);
            Tap(stats, "btnUpgrade");
        }

        // Sword 2 is written into the owned data and merged, so its passive appears among those
        // that can be lent.
        data.OwnedWeapons.UpdateWeapon(2, 1, 1);
        data.MergeUserWeaponData();
        // The chain button of the first passive slot opens the list of passives that can be lent.
        Tap(Field<WeaponPassiveItem[]>(stats, "passiveItems")[0].btnChain);
        var lent = data.UserWeaponData.GetPassiveWeapon(2);
        var card = Field<System.Collections.Generic.List<WeaponPassiveItem>>(Field<WeaponExtendPassive>(stats, "extendPassive"), "listPassive")
            .First(p => p.PassiveData.InitialID == lent.InitialID);
        Tap(card.btnChain);
        // Equipping into the slot costs CostEquipSlot1 coins, confirmed in a yes popup.
        PrefData.UpdateCoin(data.UserWeaponData.CostEquipSlot1);
        Tap(Popup.Instance.CurrentFrame, "yesBtn");
        Assert.Equal(0, PrefData.CurrentCoin);
        // The lent passive's id is stored as ID2 of sword 3's passive pack, and a reset sets it
        // back to 0.
        Assert.Equal(lent.InitialID, PassiveManager.Instance.PackPassiveWeas.GetPackPassive(3).ID2);

        // With one of the two extra slots filled, a reset costs half of CostReset2Slot, using
        // integer division.
        var cost = data.UserWeaponData.CostReset2Slot / 2;
        PrefData.UpdateCoin(cost);
        Tap(stats, "btnReset");
        Tap(Field<ResetStatsPanel>(stats, "resetStatsPanel"), "btnYes");
        Assert.Equal(0, PrefData.CurrentCoin);
        Assert.Equal(0, PassiveManager.Instance.PackPassiveWeas.GetPackPassive(3).ID2);
    }

    [Fact]
    public void HeroBagBuysUpgradesSkinsAndOpensPassiveSlots()
    {
        BootReturning();
        var data = DataManager.instance;
        var hero = data.GetCharacter(3);
        Assert.False(hero.IsOwn);
        var bag = Field<CharacterBagPanel>(Menu.Instance, "CharacterBagPanel");
        Tap(HomeScene.Instance, "btnCharacterBag");
        Pick(bag.scroll, 3);
        var stats = bag.extendContent.StatsContent;
        // An unowned hero is bought through the upgrade button at the first price of its next
        // level, which must be in diamonds.
        var price = hero.NextLevelInfor.Price[0];
        Assert.Equal(SMCurreny.Diamond, price.Currency);
        PrefData.UpdateGem(price.Cost);
        Tap(stats, "btnUpgrade");
        Assert.True(data.GetCharacter(3).IsOwn);
        Assert.Equal(0, PrefData.CurrentGem);

        Tap(bag.extendContent.BtnTabs[1]);
        var skins = bag.extendContent.SkinsContent;
        var skin = hero.ListSkin.First(k => k.currency == SMCurreny.Diamond);
        var card = Field<System.Collections.Generic.List<ButtonBase>>(skins, "listBtnSkinItem")[hero.ListSkin.IndexOf(skin)];
        Tap(card);
        PrefData.UpdateGem(skin.Cost);
        Tap(skins, "btnUnlockGem");
        // Tapping the card again after the unlock equips the skin.
        Tap(card);
        Assert.True(data.GetCharacter(3).ListSkin.First(k => k.Id == skin.Id).IsOwn);
        Assert.Equal(skin.Id, data.GetCharacter(3).CurrentSkinId);
        Assert.Equal(0, PrefData.CurrentGem);
        Tap(bag.extendContent.BtnTabs[0]);

        // The first slot's chain button stays hidden until the hero reaches the level that opens
        // the slot.
        var slot = Field<CharacterPassiveItem[]>(stats, "passiveItems")[0];
        Assert.False(slot.btnChain.gameObject.activeSelf);
        // Each pass gives exactly the next level's hero spells, so the loop ends at currentLevel 4
        // with none left.
        while (hero.currentLevel < 4)
        {
            PrefData.UpdateSpellsHero(hero.NextLevelInfor.Price[0].Cost);
            Tap(stats, "btnUpgrade");
        }

        Assert.Equal(0, PrefData.CurrentSpellsHero);
        Assert.True(slot.btnChain.gameObject.activeSelf);

        // The upgraded starter hero lends its passive to the slot: it is locked in the equip lists, and reset frees the slot for half the two-slot cost.
        Pick(bag.scroll, 1);
        PrefData.UpdateSpellsHero(data.GetCharacter(1).NextLevelInfor.Price[0].Cost);
        Tap(stats, "btnUpgrade");
        Pick(bag.scroll, 3);
        Tap(slot.btnChain);
        // Single requires exactly one active card in the lend list.
        var lent = Field<System.Collections.Generic.List<CharacterPassiveItem>>(Field<CharacterExtendPassive>(stats, "extendPassive"), "listPassive").Single(p => p.gameObject.activeSelf);
        Tap(lent.btnChain);
        // Hero 3's pack gets 1 as ID2, and the slot's text shows the lent passive's name.
        Assert.Equal(1, PassiveManager.Instance.GetPackPassiveChar(3).ID2);
        Assert.Equal(lent.PassiveData.Name, Field<TMPro.TextMeshProUGUI>(slot, "txtContent").text);
        Tap(bag.closeButton);
        // Starting a battle on the first story level is refused while the lending hero is locked,
        // and that hero's card in the picker is disabled.
        Tap(Field<StoryMapNormalItem[]>(Menu.Instance.MapSelection, "normalMapItems")[0], "mainButton");
        Tap(Equipment, "btnStartBattle");
        Assert.Equal("您的角色已锁定，请再次选择!", Notice());
        Tap(Equipment, "btnSelectCharacter");
        var heroes = Field<Transform>(Field<EquipCharacterPanel>(Menu.Instance, "EquipCharacterPanel"), "itemContainer").GetComponentsInChildren<EquipCharacterItem>();
        Assert.False(Field<ButtonBase>(heroes.Single(h => h.characterInfo.ID == 1), "mainButton").interactable);
        // The picker and the pre-battle panel are closed before going back to the hero bag.
        Tap(Menu.Instance.CurrentFrame.closeButton);
        Tap(Equipment.closeButton);
        Tap(HomeScene.Instance, "btnCharacterBag");
        Pick(bag.scroll, 3);
        PrefData.UpdateCoin(data.UserCharData.CostReset2Slot / 2);
        Tap(stats, "btnReset");
        Tap(Field<ResetStatsPanel>(stats, "resetStatsPanel"), "btnYes");
        Assert.Equal(0, PrefData.CurrentCoin);
        Assert.Equal(0, PassiveManager.Instance.GetPackPassiveChar(3).ID2);
        // With the slot freed, the reset button is hidden.
        Assert.False(Field<ButtonBase>(stats, "btnReset").gameObject.activeSelf);

    }

    [Fact]
    public void PetBagCraftsEquipsAndUpgradesAPet()
    {
        BootReturning();
        var data = DataManager.instance;
        var bag = Field<UICommon.PetBagPanel>(Menu.Instance, "PetBagPanel");
        Tap(HomeScene.Instance, "btnPetBag");
        // A pet whose currentLevel is below 0 is not owned yet.
        var pet = data.UserPetData.ListData.Datas.First(p => p.currentLevel < 0);
        // Pages the bag forward until currentIndex reaches that pet, giving up after ten taps; the
        // asserts below fail if it was never reached.
        for (var i = 0; i < 10 && Field<int>(bag, "currentIndex") != data.UserPetData.ListData.Datas.IndexOf(pet); i++)
        {
            Tap(bag.InventoryLeftPanelInfo, "btnnextInventory");
        }

        // An unowned pet shows no equip button.
        Assert.False(Field<ButtonBase>(bag, "btnEquip").gameObject.activeSelf);
        Give(pet.MaterialNeedNext);
        PrefData.UpdateSpellsPet(pet.NextLevelInfor.Cost);
        // Upgrading from below zero crafts the pet, spending its materials and exactly its pet
        // spells.
        Tap(bag, "btnUpgrade");
        Assert.True(data.OwnedPet.IsOwnedPet(pet.ID));
        Assert.Equal(0, PrefData.CurrentSpellsPet);

        Tap(bag, "btnEquip");
        Assert.Equal(pet.ID, PrefData.CurrentPetID);
        // Equipping records the pet's id and its current level's HP as the extra HP, and the equip
        // button then stays disabled.
        Assert.Equal(pet.CurrentLevelInfor.HP, PrefData.HpExtraPet);
        Assert.False(Field<ButtonBase>(bag, "btnEquip").interactable);

        // Before a battle the pet is chosen again among the owned ones.
        var preBattle = Equipment;
        Tap(bag.closeButton);
        Tap(Field<StoryMapNormalItem[]>(Menu.Instance.MapSelection, "normalMapItems")[0], "mainButton");
        var pets = Field<EquipPetPanel>(Menu.Instance, "EquipPetPanel");
        Tap(preBattle, "btnSelectPet");
        // Only one pet is owned, so the picker shows a single item.
        var item = Field<Transform>(pets, "itemContainer").GetComponentsInChildren<EquipPetItem>().Single();
        Assert.Equal(pet.ID, item.petInfo.ID);
        // The current pet is cleared first, so tapping the item must set it again.
        PrefData.CurrentPetID = 0;
        Tap(item, "mainButton");
        Assert.Equal(pet.ID, PrefData.CurrentPetID);
        Tap(pets, "btnEquip");
        Tap(preBattle.closeButton);
        Tap(HomeScene.Instance, "btnPetBag");

        // A second upgrade raises the pet to level 1 in both its info and its owned record, and
        // the extra HP follows the new level.
        Give(pet.MaterialNeedNext);
        PrefData.UpdateSpellsPet(pet.NextLevelInfor.Cost);
        Tap(bag, "btnUpgrade");
        Assert.Equal(1, data.GetPetInfor(pet.ID).currentLevel);
        Assert.Equal(1, data.OwnedPet.GetPet(pet.ID).CurrentLevel);
        Assert.Equal(pet.CurrentLevelInfor.HP, PrefData.HpExtraPet);
    }

    [Fact]
    public void MaterialBagExtractsSpellsAndGoesHunting()
    {
        BootReturning();
        var data = DataManager.instance;
        var material = data.GetMaterial("m1-1");
        // Three m1-1 are given: the sword tab extracts two and the hero tab the last one.
        data.OwnedMaterials.AddItem(material, 3);
        Tap(HomeScene.Instance, "btnMaterialBag");
        var bag = Menu.Instance.MaterialBagPanel;
        var cards = Field<System.Collections.Generic.List<InventoryMaterialItem>>(bag.showUpPanel, "items");
        Tap(cards.First(c => c.Data.Id == "m1-1").GetComponent<ButtonBase>());
        var detail = bag.showUpPanel.detailMaterialPanel;
        // One plus raises the amount from one to two, so the extract yields 2 × Price sword spells
        // and leaves 3 − 2 = 1 material.
        Tap(detail, "btnPlus");
        Tap(detail, "btnExtract");
        Assert.Equal(2 * material.Price, PrefData.CurrentSpellsSword);
        Assert.Equal(1, data.GetOwnedMaterialCount("m1-1"));

        // On the hero tab, one extract at the default amount turns the last m1-1 into Price hero
        // spells.
        Tap(bag, "btnHeroTab");
        Tap(cards.First(c => c.Data.Id == "m1-1").GetComponent<ButtonBase>());
        Tap(detail, "btnExtract");
        Assert.Equal(material.Price, PrefData.CurrentSpellsHero);
        Assert.Equal(0, data.GetOwnedMaterialCount("m1-1"));

        // A pet's craft shows where its material drops: go hunting opens that level's pre-battle panel.
        Tap(HomeScene.Instance, "btnPetBag");
        var pack = Field<MaterialPackContent>(Field<UICommon.PetBagPanel>(Menu.Instance, "PetBagPanel"), "materialPackContent");
        // The first material card of the pet's craft pack is opened to show where that material
        // drops.
        var card = Field<InventoryMaterialItem[]>(pack, "listBtnMaterial")[0];
        Tap(card.GetComponent<ButtonBase>());
        Tap(Field<InventoryCollectMaterial>(pack, "collectMaterial"), "btnGoHunting");
        var level = Field<StoryMapNormalItem>(Assert.IsType<EquipmentPanel>(Menu.Instance.CurrentFrame), "mapItemSelected");
        // An enemy entry matches when its digits alone equal the card's EnemyID, so the opened
        // level has that enemy.
        Assert.Contains(level.enemies, e => new string(e.Where(char.IsDigit).ToArray()) == card.Data.EnemyID.ToString());
    }

    [Fact]
    public void StoryMapRefusesALockedLevelThenEquipsPicksDifficultyAndStarts()
    {
        BootReturning();
        var panel = Equipment;
        var levels = Field<StoryMapNormalItem[]>(Menu.Instance.MapSelection, "normalMapItems");
        // Level 2 is locked for a returning player, and tapping it opens no frame.
        Assert.False(levels[1].Unlocked);
        Tap(levels[1], "mainButton");
        Assert.Null(Menu.Instance.CurrentFrame);

        Tap(levels[0], "mainButton");
        Assert.Same(panel, Menu.Instance.CurrentFrame);
        // Only the first mode is open on the first level, and modes 1 and 2 stay disabled.
        var modes = Field<ButtonBase[]>(panel, "btnEnemyModes");
        Assert.False(modes[1].interactable);
        Assert.False(modes[2].interactable);

        // The sword in slot 2 is picked for slot 1, so the pick must change CurrentSword1 to it.
        var other = PrefData.CurrentSword2;
        Tap(panel, "btnEquiptSword1");
        var swords = Menu.Instance.EquipWeaponPanel;
        var item = Field<Transform>(swords, "itemContainer").GetComponentsInChildren<EquipWeaponItem>().First(i => i.swordInfo.n_Id == other);
        Tap(item, "mainButton");
        Assert.Equal(other, PrefData.CurrentSword1);
        Tap(swords, "btnEquip");
        Assert.Same(panel, Menu.Instance.CurrentFrame);

        Tap(modes[0]);
        // Sixty frames give the battle time to start before the mode and state are checked.
        Tap(panel, "btnStartBattle", 60);
        Assert.Equal(EnemyMode.Ease, Global.Instance.EnemyMode);
        Assert.Equal(GameState.Playing, Global.Instance.GameState);
    }

    [Fact]
    public void SpecialZoneTicketsAreBoughtForGemsTwiceADay()
    {
        // UnlockedLevel is set before BootReturning so the first special zone is unlocked when the
        // map is built.
        PrefData.UnlockedLevel = 3;
        BootReturning();
        var panel = Equipment;
        var special = Field<StoryMapSpecialItem[]>(Menu.Instance.MapSelection, "specialMapItems")[0];
        var count = Field<TMPro.TextMeshProUGUI>(special, "txtPlayCount");
        Assert.True(special.Unlocked);
        // Tickets read as the given count over a cap of 3.
        Assert.Equal(GameConfig.SpecialGiveTicket + "/3", count.text);

        // The first purchase costs 10 gems and the second 20; each is given exactly, so a zero
        // balance checks each price.
        foreach (var cost in new[] { 10, 20 })
        {
            PrefData.UpdateGem(cost);
            Tap(special, "btnBuyPlayCount");
            Tap(Popup.Instance.CurrentFrame, "yesBtn");
            Assert.Equal(0, PrefData.CurrentGem);
        }

        // Two bought tickets are added to the given ones, and a third buy on the same day is
        // refused with a notice.
        Assert.Equal(GameConfig.SpecialGiveTicket + 2 + "/3", count.text);
        Tap(special, "btnBuyPlayCount");
        Assert.Equal("你今天已经够买了，明天再来!", Notice());

        // Entering the zone switches to special mode and opens the pre-battle panel.
        Tap(special, "mainButton");
        Assert.Equal(GameMode.SpecialMode, Global.Instance.GameMode);
        Assert.Same(panel, Menu.Instance.CurrentFrame);
    }

    [Fact]
    public void MiniModeSeasonClaimGrantsItsRewardAndStartsTheSeasonAgain()
    {
        BootReturning();
        Tap(HomeScene.Instance, "btnMinimodePanel");
        var panel = Menu.Instance.MinimodePanel;
        var current = DataManager.instance.CurrentSeason;
        // A fresh season shows 0 progress toward Target1No, and it cannot be claimed yet.
        Assert.Equal("0/" + current.Target1No, Field<TMPro.TMP_Text>(panel, "txtTarget1").text);
        Assert.False(Field<ButtonBase>(panel, "btnClaim").interactable);

        // The season's mini games played: each target reached.
        PrefData.AddCurrentSeasonAmount("TARGET1_AMOUNT", current.Target1No);
        PrefData.AddCurrentSeasonAmount("TARGET2_AMOUNT", current.Target2No);
        PrefData.AddCurrentSeasonAmount("TARGET3_AMOUNT", current.Target3No);
        // The panel is closed and reopened so it reads the new amounts.
        Tap(panel.closeButton);
        Tap(HomeScene.Instance, "btnMinimodePanel");
        Assert.True(Field<ButtonBase>(panel, "btnClaim").interactable);
        var before = Materials();
        Tap(panel, "btnClaim");
        EngineHost.RunFor(4f);
        Assert.True(Materials() > before);
        // Claiming resets the season's amounts to zero and disables claim again.
        Assert.Equal(0, PrefData.GetCurrentSeasonAmount("TARGET1_AMOUNT"));
        Assert.False(Field<ButtonBase>(panel, "btnClaim").interactable);
        Assert.Empty(EngineHost.Exceptions);
    }
}
