// Stand-in for Spine (Spine runtime 3.6): Attachment — the base of region and mesh attachments.
using System;

namespace Spine
{
    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", "name cannot be null.");
            }

            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
