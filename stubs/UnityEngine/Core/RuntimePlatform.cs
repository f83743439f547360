// Stand-in for UnityEngine (Unity engine): RuntimePlatform — the platform the player runs on (Unity's values).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }
}
