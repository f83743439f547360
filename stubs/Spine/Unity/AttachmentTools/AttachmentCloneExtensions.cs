// Stand-in for Spine.Unity.Modules.AttachmentTools (Spine Unity runtime 3.6): AttachmentCloneExtensions — a copy of an attachment that shows another image.
namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
        public static Attachment GetRemappedClone(this Attachment o, UnityEngine.Sprite sprite, UnityEngine.Material sourceMaterial, bool premultiplyAlpha = true)
        {
            return o.GetRemappedClone((object)sprite);
        }

        // The clone keeps the attachment's name and scale and draws `image` (a sprite or material).
        internal static Attachment GetRemappedClone(this Attachment o, object image)
        {
            if (o is RegionAttachment region)
            {
                return new RegionAttachment(region.Name) { ScaleX = region.ScaleX, ScaleY = region.ScaleY, RendererObject = image };
            }

            if (o is MeshAttachment mesh)
            {
                return new MeshAttachment(mesh.Name) { Path = mesh.Path, ParentMesh = mesh.ParentMesh ?? mesh, RendererObject = image };
            }

            return o;
        }
    }
}
