// Stand-in for Spine (Spine runtime 3.6): Skin — attachments by slot index and name; a skin of the placeholder skeleton data has every attachment asked for.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        private readonly bool placeholder;

        public Skin(string name) : this(name, false)
        {
        }

        internal Skin(string name, bool placeholder)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", "name cannot be null.");
            }

            Name = name;
            this.placeholder = placeholder;
        }

        public string Name { get; private set; }

        public Dictionary<(int slotIndex, string name), Attachment> Attachments { get; } = new Dictionary<(int slotIndex, string name), Attachment>();

        public void AddAttachment(int slotIndex, string name, Attachment attachment)
        {
            if (attachment == null)
            {
                throw new ArgumentNullException("attachment", "attachment cannot be null.");
            }

            Attachments[(slotIndex, name)] = attachment;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            // A placeholder skin makes and keeps a region attachment for a missing key, where the
            // Spine runtime returns null.
            if (!Attachments.TryGetValue((slotIndex, name), out Attachment attachment) && placeholder && name != null)
            {
                attachment = new RegionAttachment(name);
                Attachments[(slotIndex, name)] = attachment;
            }

            return attachment;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
