/*
 * Plain data holder for an in-app product: an identifier, its store-specific names for Apple and
 * Google Play, and a Unity Purchasing product type.
 */
using UnityEngine.Purchasing;

namespace Torvotor.Purchasing
{
    public class Product
    {
        public string ID
        {
            get;
            set;
        }

        public string ProductNameApple
        {
            get;
            set;
        }

        public string ProductNameGooglePlay
        {
            get;
            set;
        }

        public ProductType Type
        {
            get;
            set;
        }
    }
}
