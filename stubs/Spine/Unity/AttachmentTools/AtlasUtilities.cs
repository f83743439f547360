// Stand-in for Spine.Unity.Modules.AttachmentTools (Spine Unity runtime 3.6): AtlasUtilities — repacks a skin's attachments into one new atlas (a blank texture here; nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AtlasUtilities
    {
        public static Skin GetRepackedSkin(this Skin o, string newName, Material materialPropertySource, out Material outputMaterial, out Texture2D outputTexture, int maxAtlasSize = 1024)
        {
            outputTexture = new Texture2D(maxAtlasSize, maxAtlasSize);
            outputTexture.name = newName;
            outputMaterial = Object.Instantiate(materialPropertySource);
            outputMaterial.name = newName;
            outputMaterial.SetTexture("_MainTex", outputTexture);

            var repacked = new Skin(newName);
            foreach (KeyValuePair<(int slotIndex, string name), Attachment> entry in o.Attachments)
            {
                repacked.AddAttachment(entry.Key.slotIndex, entry.Key.name, entry.Value.GetRemappedClone(outputMaterial));
            }

            return repacked;
        }
    }
}
