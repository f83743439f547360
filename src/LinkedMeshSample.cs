/*
 * Builds a linked mesh at runtime: a new MeshAttachment that borrows its vertices and weights from
 * a parent mesh but draws a different atlas region. Start finds the parent in the named skin, or
 * in the default skin when no name is given. It then creates the linked mesh on regionName and
 * puts it straight onto the slot. Two seconds later it swaps the linked mesh to a second region.
 * LinkedMeshUtilities holds the lookup, creation and region-copy steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public class LinkedMeshSample : MonoBehaviour
{
    SkeletonAnimation skeletonAnimation;

    [SpineSlot] public string slotName;
    [Header("Parent/Master Mesh")]
    [SpineSkin] public string skinOfParent;
    [SpineAttachment(currentSkinOnly: true, slotField: "slotName")] public string parentAttachment;
    public AtlasAsset atlasAsset;
    [SpineAtlasRegion] public string regionName;
    [SpineAtlasRegion] public string anotherRegionForFun;
    [Header("New Linked Mesh")]
    public string linkedMeshName = "New Linked Mesh";


    IEnumerator Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        // The as cast yields null both when the attachment is missing and when it isn't a mesh, so
        // both cases reach the error log.
        var parentAttachment = LinkedMeshUtilities.FindAttachment(skeletonAnimation.skeleton, slotName, skinOfParent, this.parentAttachment) as MeshAttachment;
        if (parentAttachment == null)
        {
            Debug.LogError(this.parentAttachment + " in [" + skinOfParent + "] is not a MeshAttachment.");
        }
        else
        {
            var atlas = atlasAsset.GetAtlas();
            AtlasRegion oldRegion = atlas.FindRegion(regionName);
            var newLinkedMesh = LinkedMeshUtilities.NewLinkedMeshAttachment(linkedMeshName, oldRegion, parentAttachment);
            // The attachment goes onto the slot directly and is not added to any skin. Anything
            // that resets the slot from the skin, such as a setup-pose reset or an attachment
            // timeline on this slot, will replace it.
            skeletonAnimation.skeleton.FindSlot(slotName).Attachment = newLinkedMesh;

            yield return new WaitForSeconds(2);
            AtlasRegion anotherRegion = atlas.FindRegion(anotherRegionForFun);
            // Uses the default updateUVs of true, so the already-linked mesh recomputes its UVs
            // for the new region in place.
            LinkedMeshUtilities.SetRegion(newLinkedMesh, anotherRegion);
        }
    }

    public static class LinkedMeshUtilities
    {
        public static Attachment FindAttachment(Skeleton skeleton, string slotName, string skinName, string attachmentName)
        {
            int slotIndex = skeleton.FindSlotIndex(slotName);
            // A null or empty skin name falls back to the skeleton's default skin.
            var skin = !string.IsNullOrEmpty(skinName) ? skeleton.data.FindSkin(skinName) : skeleton.data.defaultSkin;
            Attachment parentAttachment = skin.GetAttachment(slotIndex, attachmentName);
            return parentAttachment;
        }

        // Creates a new MeshAttachment that uses the deform + UV info from another MeshAttachment.
        public static MeshAttachment NewLinkedMeshAttachment (string attachmentName, AtlasRegion region, MeshAttachment parentMesh, bool inheritDeform = true)
        {
            // All three arguments are checked up front because each one is dereferenced while the
            // mesh is built.
            if (string.IsNullOrEmpty(attachmentName))
                throw new System.ArgumentException("attachmentName can't be null or empty.", "attachmentName");
            if (region == null) throw new System.ArgumentNullException("region");
            if (parentMesh == null) throw new System.ArgumentNullException("parentMesh");

            var newMesh = new MeshAttachment(attachmentName);

            // The UV update is deferred until ParentMesh is assigned below, since the linked mesh
            // takes its mesh data from the parent.
            SetRegion(newMesh, region, updateUVs: false);

            newMesh.Path = attachmentName;

            // Opaque white, so the attachment's own color leaves the region's pixels and the slot
            // color untinted.
            newMesh.r = 1; newMesh.g = 1; newMesh.b = 1; newMesh.a = 1;
            // With inheritDeform on, deform timelines keyed for the parent mesh also drive this
            // linked mesh.
            newMesh.inheritDeform = inheritDeform;
            newMesh.ParentMesh = parentMesh;
            newMesh.UpdateUVs();

            return newMesh;
        }

        public static void SetRegion(MeshAttachment attachment, AtlasRegion region, bool updateUVs = true)
        {
            // RendererObject carries the region so the renderer can find its atlas page. The
            // fields below copy the region's UV bounds, rotation flag, whitespace offsets and
            // sizes that UpdateUVs and mesh placement read.
            attachment.RendererObject = region;
            attachment.RegionU = region.u;
            attachment.RegionV = region.v;
            attachment.RegionU2 = region.u2;
            attachment.RegionV2 = region.v2;
            attachment.RegionRotate = region.rotate;
            attachment.regionOffsetX = region.offsetX;
            attachment.regionOffsetY = region.offsetY;
            attachment.regionWidth = region.width;
            attachment.regionHeight = region.height;
            attachment.regionOriginalWidth = region.originalWidth;
            attachment.regionOriginalHeight = region.originalHeight;
            if (updateUVs) attachment.UpdateUVs();
        }
    }
}
