// Stand-in for Spine (Spine runtime 3.6): SkeletonData — no skeleton data ships, so this placeholder has every animation, skin and slot the game names (each animation lasts PlaceholderDuration, with no events).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public const float PlaceholderDuration = 1f;

        // Internal in the real runtime; the game reads it.
        public Skin defaultSkin = new Skin("default", true);
        internal readonly List<string> slotNames = new List<string>();
        private readonly List<Skin> skins = new List<Skin>();

        public List<Animation> Animations { get; } = new List<Animation>();

        public Skin DefaultSkin
        {
            get { return defaultSkin; }
        }

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null)
            {
                throw new ArgumentNullException("animationName", "animationName cannot be null.");
            }

            Animation animation = Animations.Find(a => a.name == animationName);
            // An unknown name adds and returns a new animation, where the Spine runtime returns
            // null; FindSkin does the same for skins.
            if (animation == null)
            {
                animation = new Animation(animationName, PlaceholderDuration);
                Animations.Add(animation);
            }

            return animation;
        }

        public Skin FindSkin(string skinName)
        {
            if (skinName == null)
            {
                throw new ArgumentNullException("skinName", "skinName cannot be null.");
            }

            if (skinName == defaultSkin.Name)
            {
                return defaultSkin;
            }

            Skin skin = skins.Find(s => s.Name == skinName);
            if (skin == null)
            {
                skin = new Skin(skinName, true);
                skins.Add(skin);
            }

            return skin;
        }

        public int FindSlotIndex(string slotName)
        {
            if (slotName == null)
            {
                throw new ArgumentNullException("slotName", "slotName cannot be null.");
            }

            int index = slotNames.IndexOf(slotName);
            // An unknown slot is appended and given the next index, where the Spine runtime
            // returns -1.
            if (index < 0)
            {
                slotNames.Add(slotName);
                index = slotNames.Count - 1;
            }

            return index;
        }
    }
}
