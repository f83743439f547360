// Stand-in for UnityEngine.Purchasing.Extension.IPurchasingModule (Unity IAP): the store module handed to the builder.
namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }
}
