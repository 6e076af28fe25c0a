/*
 * In-app purchase contract: connect with an optional callback, check ownership, buy or restore
 * with boolean results, and read a localised price with or without currency code.
 */
using System;
using System.Collections.Generic;

namespace Root
{
    public interface IInAppPurchaseService
    {
        void    ConnectInit(Action initializedCallback = null);
        bool    IsProductPurchased(string productID);
        void    PurchaseProduct(string productID, Action<bool> callBack);
        void    RestorePurchase(Dictionary<string, Action<bool>> callbacks, Action<bool> onRestoreDone);
        string  GetLocalizePrice(string productID, bool isContainCurrencyCode);
        bool    IsInitialized();

    }
}
