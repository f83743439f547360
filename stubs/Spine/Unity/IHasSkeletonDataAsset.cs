// Stand-in for Spine.Unity (Spine Unity runtime 3.6): IHasSkeletonDataAsset — a component that names its skeleton data asset.
namespace Spine.Unity
{
    public interface IHasSkeletonDataAsset
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
    }
}
