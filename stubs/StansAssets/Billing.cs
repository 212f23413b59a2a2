// Stand-in for Stan's Assets' Ultimate Mobile billing (UM_InAppPurchaseManager): it connects, knows every
// product the game asks for, and answers every purchase unpaid; only a test's own call to
// PayNextPurchase makes the next one paid. Restoring finds nothing to restore.
using System;
using System.Collections.Generic;

public class UM_BillingConnectionResult
{
    public UM_BillingConnectionResult(bool succeeded) { isSuccess = succeeded; }
    public readonly bool isSuccess;
}

public class UM_InAppProduct
{
    public string id;
    public string LocalizedPrice = "$0.99";
}

public class UM_PurchaseResult
{
    public UM_PurchaseResult(UM_InAppProduct product, bool paid) { this.product = product; isSuccess = paid; }
    public readonly UM_InAppProduct product;
    public readonly bool isSuccess;
    public string TransactionId { get { return isSuccess ? "standin-" + product.id : null; } }
}

public class UM_InAppClient
{
    public event Action<UM_BillingConnectionResult> OnServiceConnected = delegate { };
    public event Action<UM_PurchaseResult> OnPurchaseFinished = delegate { };
    public event Action<UM_BillingConnectionResult> OnRestoreFinished = delegate { };

    internal bool payNext;

    public bool IsConnected { get; private set; }

    /// <summary>The store is reached over the network: offline, billing doesn't connect.</summary>
    public void Connect()
    {
        IsConnected = UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable;
        OnServiceConnected(new UM_BillingConnectionResult(IsConnected));
    }

    public void Purchase(string productId)
    {
        bool paid = IsConnected && payNext;
        payNext = false;
        OnPurchaseFinished(new UM_PurchaseResult(UM_InAppPurchaseManager.GetProductById(productId), paid));
    }

    public void RestorePurchases() { OnRestoreFinished(new UM_BillingConnectionResult(IsConnected)); }
}

public static class UM_InAppPurchaseManager
{
    static UM_InAppClient client = new UM_InAppClient();
    static readonly Dictionary<string, UM_InAppProduct> products = new Dictionary<string, UM_InAppProduct>();

    static UM_InAppPurchaseManager()
    {
        StandIn.Engine.Resetting += () => { client = new UM_InAppClient(); products.Clear(); };
    }

    public static UM_InAppClient Client { get { return client; } }

    public static UM_InAppProduct GetProductById(string id)
    {
        UM_InAppProduct product;
        if (!products.TryGetValue(id, out product)) products[id] = product = new UM_InAppProduct { id = id };
        return product;
    }

    /// <summary>For a test only: the store takes the payment of the next purchase.</summary>
    public static void PayNextPurchase() { client.payNext = true; }
}
