// Stand-in for Firebase.DependencyStatus (Google Firebase SDK).
namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }
}
