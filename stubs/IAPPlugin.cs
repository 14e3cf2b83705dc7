// Stand-in for the in-app billing service (not its code): every purchase and restore answers
// unpaid, and nothing is ever granted.
using UnityEngine;

public static class IAPPlugin
{
    public static void BuyProduct(string productName) => Debug.Log("Purchase " + productName + ": not paid");
    public static void RestorePurchases() => Debug.Log("Restore purchases: nothing to restore");
}
