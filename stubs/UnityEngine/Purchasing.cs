// Stand-in for UnityEngine.Purchasing (Unity IAP): plain replacement so the app's code runs outside Unity.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
