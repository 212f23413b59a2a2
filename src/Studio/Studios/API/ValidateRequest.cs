namespace Studio.Studios.API
{
    /// <summary>
    /// What every receipt validation request carries: the purchase and the player's level.
    /// </summary>
    public abstract class ValidateRequest
    {
        public string GameId { get; set; }
        public string UserId { get; set; }
        public string TransactionId { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public double Amount { get; set; }
        public string Currency { get; set; }
        public int? Level { get; set; }
        public int? MaxLevel { get; set; }

        public void Set(string transactionId, string productId, string productName, double amount, string currency, int? level, int? maxLevel)
        {
            GameId = StudioSingleton<SELDAVEX>.Instance.GameId;
            UserId = StudioSingleton<SELDAVEX>.Instance.UserId;
            TransactionId = transactionId;
            ProductId = productId;
            ProductName = productName;
            Amount = amount;
            Currency = currency;
            Level = level;
            MaxLevel = maxLevel;
        }

        public string ToJson()
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this);
        }
    }

    /// <summary>
    /// An App Store receipt to validate.
    /// </summary>
    public class ValidateRequestApple : ValidateRequest
    {
        public string receipt { get; set; }
    }

    /// <summary>
    /// A Google Play purchase to validate: the signed purchase data and the app's billing key.
    /// </summary>
    public class ValidateRequestGoogle : ValidateRequest
    {
        public string purchaseData { get; set; }
        public string signature { get; set; }
        public string gpBillingKey { get; set; }
    }
}
