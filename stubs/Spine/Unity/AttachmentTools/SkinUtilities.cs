// Stand-in for Spine.Unity.Modules.AttachmentTools (Spine Unity runtime 3.6): SkinUtilities — copying and clearing a skin's attachments.
using System.Collections.Generic;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SkinUtilities
    {
        public static void Append(this Skin destination, Skin source)
        {
            foreach (KeyValuePair<(int slotIndex, string name), Attachment> entry in source.Attachments)
            {
                destination.AddAttachment(entry.Key.slotIndex, entry.Key.name, entry.Value);
            }
        }

        public static void Clear(this Skin skin)
        {
            skin.Attachments.Clear();
        }
    }
}
