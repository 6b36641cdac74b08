/*
 * Enums for in-app purchase settings: store platform, product type, when verification runs, and
 * how remote data is applied.
 */
using UnityEngine;

namespace SIS
{
    public enum IAPPlatform
    {
        GooglePlay,
        iOSAppStore
    }
    public enum IAPType
    {
        consumable,
        nonConsumable,
        subscription,
        // for virtual currency
        consumableVirtual,
        nonConsumableVirtual,
    }
    public enum VerificationType
    {
        none,
        onStart,
        onPurchase,
        /// <summary>
        /// Covers both onStart and onPurchase.
        /// </summary>
        both
    }
    public enum RemoteType {
        none,
        cached,
        overwrite
    }
}
