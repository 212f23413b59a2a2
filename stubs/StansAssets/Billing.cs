// Stand-in for Stan's Assets' Ultimate Mobile billing (UM_InAppPurchaseManager): it connects, knows the
// products the game sells with their prices (Prices, which a test may change; any other id is no
// product), and answers every purchase unpaid; only a test's own call to PayNextPurchase makes the
// next one paid. Restoring finds nothing to restore.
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
    public float ActualPrice;
    public string LocalizedPrice { get { return "$" + ActualPrice.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); } }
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

    /// <summary>The store's catalogue: each product the game sells and its price in dollars.</summary>
    public static readonly Dictionary<string, float> Prices = new Dictionary<string, float>();

    static UM_InAppPurchaseManager()
    {
        StandIn.Engine.Resetting += () => { client = new UM_InAppClient(); SetPrices(); };
        SetPrices();
    }

    static void SetPrices()
    {
        Prices.Clear();
        Prices["CoinsSmall"] = 1.99f;
        Prices["CoinsMedium"] = 4.99f;
        Prices["CoinsLarge"] = 9.99f;
        Prices["CoinsExtraLarge"] = 19.99f;
        Prices["CoinsExtraExtraLarge"] = 49.99f;
        Prices["StarterPack"] = 1.99f;
        Prices["PremiumPack"] = 4.99f;
        Prices["IndependencePack"] = 2.99f;
        Prices["ChristmasPack"] = 2.99f;
        Prices["LevelUp"] = 0.99f;
        Prices["LevelUp2"] = 1.99f;
        Prices["LevelUp5"] = 4.99f;
    }

    public static UM_InAppClient Client { get { return client; } }

    /// <summary>The product of the catalogue, or null for an id the store doesn't sell.</summary>
    public static UM_InAppProduct GetProductById(string id)
    {
        float price;
        return id != null && Prices.TryGetValue(id, out price) ? new UM_InAppProduct { id = id, ActualPrice = price } : null;
    }

    /// <summary>For a test only: the store takes the payment of the next purchase.</summary>
    public static void PayNextPurchase() { client.payNext = true; }
}
