// Stand-in for Spine (Spine runtime 3.6): Skeleton — an instance of skeleton data: slots, skin, colour and flip; nothing is posed or drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        // Internal in the real runtime; the game reads and writes them.
        public SkeletonData data;
        public bool flipX;
        public float r = 1f, g = 1f, b = 1f, a = 1f;
        private readonly List<Slot> slots = new List<Slot>();

        public Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData Data
        {
            get { return data; }
        }

        public bool FlipX
        {
            get { return flipX; }
            set { flipX = value; }
        }

        public Skin Skin
        {
            get; set;
        }

        public int FindSlotIndex(string slotName)
        {
            int index = data.FindSlotIndex(slotName);
            while (slots.Count <= index)
            {
                slots.Add(new Slot());
            }

            return index;
        }

        public Slot FindSlot(string slotName)
        {
            return slots[FindSlotIndex(slotName)];
        }

        public void SetSkin(string skinName)
        {
            SetSkin(data.FindSkin(skinName));
        }

        public void SetSkin(Skin newSkin)
        {
            Skin = newSkin;
        }

        public void SetSlotsToSetupPose()
        {
            foreach (Slot slot in slots)
            {
                slot.SetToSetupPose();
            }
        }

        // SkeletonExtensions.SetColor in the Unity runtime.
        public void SetColor(Color color)
        {
            r = color.r;
            g = color.g;
            b = color.b;
            a = color.a;
        }
    }
}
