// Stand-in of the app store's billing service (not rebuilt): the calls that PurchaseController
// makes. It answers unpaid: nothing is owned and every purchase is refused, unless a test's own
// call has put the product in paid.
using System.Collections.Generic;

public static class Store
{
    public static readonly HashSet<string> paid = new HashSet<string>();

    public static bool IsOwned(string productId)
    {
        return paid.Contains(productId);
    }

    /// <summary>
    /// True when the store confirms the purchase.
    /// </summary>
    public static bool Purchase(string productId)
    {
        return paid.Contains(productId);
    }
}
