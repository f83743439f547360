/*
 * Test harness for swapping a weapon attachment in the right-hand slot. Start builds a runtime
 * skin named Equips, fills it with the template skin's attachments and assigns it. After that, Q
 * and W equip one of two WeaponEquipAssets. Each equip writes the attachment into the Equips skin
 * under the template attachment's name. It then reapplies the skin and re-poses the skeleton so
 * the change shows at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using Spine;

public class TestAttachment : MonoBehaviour,
    Spine.Unity.IHasSkeletonDataAsset
{
    #region IHasSkeletonDataAsset

    public SkeletonDataAsset skeletonDataAsset;
    SkeletonDataAsset IHasSkeletonDataAsset.SkeletonDataAsset { get { return skeletonDataAsset; } }

    #endregion IHasSkeletonDataAsset

    public Material sourceMaterial;

    [SpineSlot] [SerializeField] private string _rightHandSlot;
    [SpineSkin] [SerializeField] private string _s6TempSkin;
    [SpineAttachment] [SerializeField] private string _s6TempAttactment;

    [Space(10)] public SkeletonAnimation skeletonAnimation;
    [SpineSkin] public string templateSkinName;
    Skin equipsSkin;
    Skin collectedSkin;

    public Material runtimeMaterial;
    public Texture2D runtimeAtlas;

    [SerializeField] WeaponEquipAsset _clearData;
    [SerializeField] WeaponEquipAsset _bumerangData;

    public bool applyPMA = true;

    /// <summary>
    /// Keyed by weapon asset, so each asset's attachment is meant to be built only once.
    /// </summary>
    public Dictionary<WeaponEquipAsset, Attachment> cachedAttachments
        = new Dictionary<WeaponEquipAsset, Attachment>();

    void Start()
    {
        // 1. equip setup..
        equipsSkin = new Skin("Equips");
        Skin s6TempSkin = skeletonAnimation.Skeleton.Data.FindSkin(templateSkinName);
        // If the template skin name isn't found, the Equips skin starts empty and the slots show
        // nothing until something is equipped.
        if (s6TempSkin != null)
            equipsSkin.Append(s6TempSkin);
        skeletonAnimation.Skeleton.Skin = equipsSkin;

        RefreshSkeletonAttachments();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            EquipWeapon(_clearData);
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            EquipWeapon(_bumerangData);
        }
    }

    Attachment GenerateAttachmentFromEquipAsset(WeaponEquipAsset weaponAsset, int slotIndex, string templateSkinName, string templateAttachmentName)
    {
        Attachment attachment;
        // The cache is checked first, and the skeleton data and template skin are only looked up
        // on a miss.
        cachedAttachments.TryGetValue(weaponAsset, out attachment);
        if (attachment == null)
        {
            var skeletonData = skeletonDataAsset.GetSkeletonData(true);
            var templateSkin = skeletonData.FindSkin(templateSkinName);
            var templateAttachment = templateSkin.GetAttachment(slotIndex, templateAttachmentName);
            var sprite = Global.Instance.SpriteCache.GetSwordSprite(weaponAsset.n_ID);
            attachment = templateAttachment.GetRemappedClone(sprite, sourceMaterial, applyPMA);

            cachedAttachments.Add(weaponAsset, attachment);
        }
        return attachment;
    }

    public void EquipWeapon(WeaponEquipAsset weaponAsset)
    {
        var skeletonData = skeletonDataAsset.GetSkeletonData(true);
        int slot1Index = skeletonData.FindSlotIndex(_rightHandSlot);
        var attachment = GenerateAttachmentFromEquipAsset(weaponAsset, slot1Index, _s6TempSkin, _s6TempAttactment);
        Equip(slot1Index, _s6TempAttactment, attachment);
    }

    /// <summary> Add an attachment to the equipped gear skin. </summary>
    public void Equip(int slotIndex, string attachmentName, Attachment attachment)
    {
        // A skin stores one attachment per slot index and name. Adding under the same name
        // replaces whatever was equipped there before, so weapons swap rather than stack.
        equipsSkin.AddAttachment(slotIndex, attachmentName, attachment);
        skeletonAnimation.Skeleton.SetSkin(equipsSkin);
        RefreshSkeletonAttachments();
    }

    /// <summary>
    /// SetSlotsToSetupPose makes every slot pick up its attachment from the current skin.
    /// Reapplying the AnimationState then restores the animated pose on top, so the skeleton
    /// doesn't stay frozen in setup pose for a frame.
    /// </summary>
    private void RefreshSkeletonAttachments()
    {
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeletonAnimation.skeleton);
    }
}
