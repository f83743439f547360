// Stand-in for UnityEngine.Purchasing.IExtensionProvider (Unity IAP): no store extensions are used.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}
