/*
 * Builds a runtime Spine skin that puts two weapon sprites, plus an optional bonus piece, onto a
 * character's sword slots. SetUpWeapon drives the whole path: it starts a fresh equip skin from
 * the template skin, looks up both weapon assets by id and calls Equip. Equip maps each asset hook
 * to a slot name, clones a template attachment remapped to the weapon sprite and adds it to the
 * skin. OptimizeSkin then merges the default and equip skins and repacks them into one atlas.
 * ShowSlot and Clear2Slot only recolor slots that Equip located, so SetUpWeapon must run first.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;
using Event = Spine.Event;

public class WeaponAttachmentController : MonoBehaviour, Spine.Unity.IHasSkeletonDataAsset
{
    [Header("Equip System")] public SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Used for template attachments and the repack material; its slot indices must match
    /// skeletonAnimation's data, since Equip takes indices from one and
    /// GenerateAttachmentFromEquipAsset reads templates with them from the other.
    /// </summary>
    public SkeletonDataAsset skeletonDataAsset;
    public Material sourceMaterial;

    /// <summary>
    /// Skin holding the placeholder weapon attachments; it is appended into every new equip skin
    /// and its attachments are cloned per weapon.
    /// </summary>
    [SpineSkin()]
    public string templateSkinName;

    /// <summary>
    /// equipsSkin is rebuilt empty on each SetUpWeapon, while collectedSkin is a scratch skin
    /// reused by OptimizeSkin and emptied after each repack.
    /// </summary>
    Skin equipsSkin;
    Skin collectedSkin;

    public Material runtimeMaterial;
    public Texture2D runtimeAtlas;
    /// <summary>
    /// asset and asset2 are the two equipped weapons; assetBonus holds the "22B" piece and is only
    /// assigned when one of the ids is 22.
    /// </summary>
    public WeaponEquipAsset asset, asset2, assetBonus;

    public bool applyPMA = true;

    /// <summary>
    /// _slot1 and _slot2 end up as the slot of the last hook of the first and second weapon, and
    /// ShowSlot toggles them to choose the visible weapon.
    /// </summary>
    private Slot _slot1;
    private Slot _slot2;
    private Slot _slotR1;
    private Slot _slotR2;
    private Slot _slotL1;
    private Slot _slotL2;

    private bool _usingSlotL1;
    private bool _usingSlotL2;
    private bool _usingSlotR1;
    private bool _usingSlotR2;

    /// <summary>
    /// Keyed by weapon asset alone, so one clone per asset is reused across setups and slots.
    /// </summary>
    public Dictionary<WeaponEquipAsset, Attachment> cachedAttachments =
        new Dictionary<WeaponEquipAsset, Attachment>();

    /// <summary>
    /// Exposes the data asset so Spine inspector attributes such as SpineSkin can list its skins.
    /// </summary>
    SkeletonDataAsset IHasSkeletonDataAsset.SkeletonDataAsset
    {
        get { return skeletonDataAsset; }
    }

    void Start()
    {
    }

    /// <summary>
    /// Appends the template skin, when found, so weapon attachments added later under the same slot
    /// and name replace its placeholders.
    /// </summary>
    void AddAllAttachment()
    {
        // Don't cache this if you are modifying your SkeletonDataAsset at runtime.
        Skin templateSkin = skeletonAnimation.Skeleton.Data.FindSkin(templateSkinName);
        if (templateSkin != null) equipsSkin.Append(templateSkin);

        skeletonAnimation.Skeleton.Skin = equipsSkin;
        RefreshSkeletonAttachments();
    }

    public void SetUpWeapon(int slot1Id, int slot2Id)
    {
        // A new skin each call drops the previous weapons' attachments.
        equipsSkin = new Skin("Equips");

        AddAllAttachment();

        var all = DataManager.instance.WeaponEquipAssetData;
        // Asset Ids are strings, so the numeric ids are compared in their ToString form; Find
        // returns null when nothing matches.
        asset = System.Array.Find(all, w => w.Id == slot1Id.ToString());
        asset2 = System.Array.Find(all, w => w.Id == slot2Id.ToString());
        assetBonus = null;
        if(slot2Id == 22 || slot1Id == 22)
        {
            assetBonus = System.Array.Find(all, w => w.Id == "22B");
        }

        Equip(asset, asset2);
        // Tutorial mode hides every weapon slot; otherwise the first weapon is shown.
        if (GameManager.Instance.gameMode.Equals(GameMode.Tutorial))
        {
            Clear2Slot();
        }
        else
        {
            ShowSlot(true);
        }
    }

    public void ShowSlot(bool isSlot1)
    {
        _slotR1.SetColor(!_usingSlotR1 ? Color.clear : Color.white);
        _slotR2.SetColor(!_usingSlotR2 ? Color.clear : Color.white);

        _slotL1.SetColor(!_usingSlotL1 ? Color.clear : Color.white);
        _slotL2.SetColor(!_usingSlotL2 ? Color.clear : Color.white);
    
        _slot1.SetColor(Color.white);
        _slot2.SetColor(Color.clear);
        
        // _slot1 and _slot2 are among the side slots colored above, so these final writes decide
        // which weapon is visible.
        _slot1.SetColor(isSlot1 ? Color.white : Color.clear);
        _slot2.SetColor(!isSlot1 ? Color.white : Color.clear);
    }

    public void Clear2Slot()
    {
        _slotR1.SetColor(Color.clear);
        _slotR2.SetColor(Color.clear);

        _slotL1.SetColor(Color.clear);
        _slotL2.SetColor(Color.clear);

        _slot1.SetColor(Color.clear);
        _slot2.SetColor(Color.clear);
    }

    /// <summary>
    /// Looks up the four side slots and resets the flags so only Sword_R_1 counts as in use before
    /// Equip assigns hooks.
    /// </summary>
    private void UpdateSlotInfo()
    {
        _slotL1 = skeletonAnimation.skeleton.FindSlot("Sword_L_1");
        _slotL2 = skeletonAnimation.skeleton.FindSlot("Sword_L_2");

        _slotR1 = skeletonAnimation.skeleton.FindSlot("Sword_R_1");
        _slotR2 = skeletonAnimation.skeleton.FindSlot("Sword_R_2");

        _usingSlotR1 = true;
        _usingSlotR2 = false;

        _usingSlotL1 = false;
        _usingSlotL2 = false;
    }

    /// <summary>
    /// Both weapons share slotRIndex, so the second weapon's right-hand hooks continue after the
    /// first's.
    /// </summary>
    void Equip(WeaponEquipAsset asset, WeaponEquipAsset asset2)
    {
        UpdateSlotInfo();
        
        var skeletonData = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true);
        int slotRIndex = 0;
        int slotLIndex = 0;
        //SlotL2 is bonusSlot

        for (var i = 0; i < asset.hooks.Count; i++)
        {
            string currentSlotName;
            // Only slot_R_1 hooks go to the right side; every other SlotInfo value is treated as a
            // left-side hook.
            if (asset.hooks[i].Slot == SlotInfo.slot_R_1)
            {
                if (!_usingSlotR2 && slotRIndex == 1)
                {
                    _usingSlotR2 = true;
                }

                // Example: the first weapon's single right hook at i = 0 with slotRIndex 0 gives
                // Sword_R_1, and slotRIndex becomes 1.
                currentSlotName = $"{"Sword_R_"}{1 + slotRIndex}";
                slotRIndex++;
            }
            else
            {
                //slotL2  = bonus
                if (asset.hooks[i].IsBonus)
                {
                    _usingSlotL2 = true;
                    currentSlotName = "Sword_L_2";
                }
                else
                {
                    // A non-bonus left hook on the first weapon clears any bonus flag set by an
                    // earlier hook.
                    _usingSlotL2 = false;
                    _usingSlotL1 = true;
                    currentSlotName = "Sword_L_1";
                }

                slotLIndex++;
            }

            _slot1 = skeletonAnimation.skeleton.FindSlot(currentSlotName);

            var hookIndex = skeletonData.FindSlotIndex(currentSlotName);
            var tmp = GenerateAttachmentFromEquipAsset(asset, hookIndex, templateSkinName,
                asset.hooks[i].templateAttachment);
            if (tmp != null)
            {
                equipsSkin.AddAttachment(hookIndex, asset.hooks[i].templateAttachment, tmp);
            }
        }

        if (assetBonus != null)
        {
            // The bonus piece always goes to Sword_R_Bonus under its first hook's template name
            // and has no visibility flag.
            var hookIndex = skeletonData.FindSlotIndex("Sword_R_Bonus");
            var tmp = GenerateAttachmentFromEquipAsset(assetBonus, hookIndex, templateSkinName,
                assetBonus.hooks[0].templateAttachment);
            if (tmp != null)
            {
                equipsSkin.AddAttachment(hookIndex, assetBonus.hooks[0].templateAttachment, tmp);
            }
        }

        //Do the same with other sword
        for (var i = 0; i < asset2.hooks.Count; i++)
        {
            string currentSlotName;
            if (asset2.hooks[i].Slot == SlotInfo.slot_R_1)
            {
                // Example: after one right hook on the first weapon, the second weapon's right
                // hook at i = 0 sees slotRIndex 1, marks R2 in use and gets Sword_R_2.
                if (!_usingSlotR2 && slotRIndex == 1)
                    _usingSlotR2 = true;
                currentSlotName = $"{"Sword_R_"}{1 + slotRIndex}";
                slotRIndex++;
            }
            else
            {
                //slotL2  = bonus
                if (asset2.hooks[i].IsBonus)
                {
                    _usingSlotL2 = true;
                    currentSlotName = "Sword_L_2";
                }
                else
                {
                    _usingSlotL1 = true;
                    currentSlotName = "Sword_L_1";
                }

                slotLIndex++;
            }

            _slot2 = skeletonAnimation.skeleton.FindSlot(currentSlotName);

            var hookIndex = skeletonData.FindSlotIndex(currentSlotName);
            var tmp = GenerateAttachmentFromEquipAsset(asset2, hookIndex, templateSkinName,
                asset2.hooks[i].templateAttachment);
            // Null means the sprite was missing; the hook is skipped and the template attachment
            // stays.
            if (tmp != null)
            {
                equipsSkin.AddAttachment(hookIndex, asset2.hooks[i].templateAttachment, tmp);
            }
        }
        
        skeletonAnimation.Skeleton.SetSkin(equipsSkin);
        RefreshSkeletonAttachments();
        OptimizeSkin();
    }

    void EquipWith(int slotIndex, string attachmentName, string attachmentName2, Attachment attachment,
        Attachment attachment2)
    {
        equipsSkin.AddAttachment(slotIndex, attachmentName, attachment);
        equipsSkin.AddAttachment(slotIndex, attachmentName2, attachment2);
        skeletonAnimation.Skeleton.SetSkin(equipsSkin);
        RefreshSkeletonAttachments();
    }

    /// <summary>
    /// Merges default and equip skins and repacks every region into one atlas of at most 1024
    /// pixels, using the first atlas material as template; the new material and texture land in
    /// runtimeMaterial and runtimeAtlas.
    /// </summary>
    void OptimizeSkin()
    {
        collectedSkin = collectedSkin ?? new Skin("Collected skin");
        collectedSkin.Clear();
        collectedSkin.Append(skeletonAnimation.Skeleton.Data.DefaultSkin);
        collectedSkin.Append(equipsSkin);

        if (runtimeMaterial != null) Destroy(runtimeMaterial);
        if (runtimeAtlas != null) Destroy(runtimeAtlas);
        var repackedSkin = collectedSkin.GetRepackedSkin("Repacked skin",
            skeletonDataAsset.atlasAssets[0].materials[0], out runtimeMaterial, out runtimeAtlas
            , maxAtlasSize: 1024);

        // Note: use repackedSkin.Clear() if you are only assigning the Skin to a SkeletonAnimation and won't be handling its Attachments manually.
        // The repacked Skin instance is cached in the AtlasAssets and reused, and only manages repacked attachments which will not be used elsewhere
        collectedSkin.Clear();
        skeletonAnimation.Skeleton.Skin = repackedSkin;
        RefreshSkeletonAttachments();
    }

    /// <summary>
    /// Resets slots to setup pose so they pick up the new skin's attachments, then reapplies the
    /// current animations so the pose matches what is playing.
    /// </summary>
    void RefreshSkeletonAttachments()
    {
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeletonAnimation.Skeleton);
    }

    /// <summary>
    /// On a cache hit the stored clone is returned whatever slotIndex or template name is passed. A
    /// missing sprite returns null without caching, so a later call tries again.
    /// </summary>
    Attachment GenerateAttachmentFromEquipAsset(WeaponEquipAsset asset, int slotIndex, string templateSkinName,
        string templateAttachmentName)
    {
        Attachment attachment;
        cachedAttachments.TryGetValue(asset, out attachment);

        // Each call to .GetAttachment returns a new Attachment object. A new object is required.
        // Don't cache this if you are modifying your SkeletonDataAsset at runtime.
        if (attachment == null)
        {
            var skeletonData = skeletonDataAsset.GetSkeletonData(true);
            var templateSkin = skeletonData.FindSkin(templateSkinName);
            var templateAttachment = templateSkin.GetAttachment(slotIndex, templateAttachmentName);
            Sprite sprite = null;
            int skinId = DataManager.instance.GetWeapon(asset.n_ID).CurrentSkinId;
            // Weapon 22 uses a built sprite name: n_ID 22, skin 3 and Id "22B" give "S22_3b",
            // while Id "22" gives "S22_3".
            if (asset.n_ID != 22)
            {
                sprite = Global.Instance.SpriteCache.GetSwordSprite(asset.n_ID, skinId);
            }
            else
            {
                sprite = Global.Instance.SpriteCache.GetSwordSprite(
                    $"S{asset.n_ID}_{skinId}{(asset.Id.Equals("22B") ? "b" : string.Empty)}");
            }
            if (sprite == null)
            {
                Sydelio.Common.Logs.LogError($"SwordSprite null: {asset.Id}");
                return null;
            }

            attachment = templateAttachment.GetRemappedClone(sprite, sourceMaterial, applyPMA);

            cachedAttachments.Add(asset, attachment);
        }

        RegionAttachment ra = attachment as RegionAttachment;
        if (ra != null)
        {
            // Runs on cached clones too; SetScale assigns rather than multiplies, so repeated
            // calls keep half size, and UpdateOffset recomputes the vertices.
            ra.SetScale(Vector2.one * 0.5f);
            ra.UpdateOffset();
        }


        return attachment;
    }
}
