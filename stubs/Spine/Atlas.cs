// Stand-in for Spine (Spine runtime 3.6): Atlas — no atlas ships, so this placeholder has a blank region for every name asked for.
using System.Collections.Generic;

namespace Spine
{
    public class Atlas
    {
        private readonly List<AtlasRegion> regions = new List<AtlasRegion>();

        public AtlasRegion FindRegion(string name)
        {
            AtlasRegion region = regions.Find(r => r.name == name);
            if (region == null)
            {
                region = new AtlasRegion { name = name };
                regions.Add(region);
            }

            return region;
        }
    }
}
