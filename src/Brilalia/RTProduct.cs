/*
 * Holds the in-app product tables as parallel static arrays: one index gives a product's name, its
 * Apple ID, its Android ID and its price.
 */
using UnityEngine;

namespace Brilalia
{
    public class RTProduct
    {
        public RTProduct () {}

        public static string[] NonConsumableList = {"NoAds"};
        public static string[] NonConsumableListApple = {"com.brilalia.ninemaker.inapp_noads"};
        public static string[] NonConsumableListAndroid = { "com.brilalia.ninemaker.inapp_noads" };
        public static decimal[] NonConsumableListPrice = { 1000 };
    }
}
