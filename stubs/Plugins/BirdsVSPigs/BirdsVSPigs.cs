// Stand-in for the BirdsVSPigs namespace of an outside ad helper (not rebuilt): NativeADsManager.cs, RewardedADsManager.cs and
// VideoRewardsTest.cs say `using BirdsVSPigs;` but use no type from it, so the namespace only has to exist; this type is its whole content.
namespace BirdsVSPigs
{
    internal static class NamespaceMarker
    {
    }
}
