/*
 * Sends store purchase receipts to the studio server for validation and hands back a parsed
 * result. ValidatePurchaseApple and ValidatePurchaseGoogle fill a store-specific request object,
 * serialize it and pass it to ValidatePurchase. ValidatePurchase maps the store to an API path,
 * posts the JSON through StudioAPI and turns the answer into a DalmelixValidationResult that
 * carries the caller's opaque myData. A missing answer becomes a result with an error message, and
 * the callback still runs.
 */
using System;
using Newtonsoft.Json;
using Opencoding.Console;
using UnityEngine;
using Studio.Studios.Utilities;

namespace Studio.Studios.API
{
    public class StudiosPurchaseValidator : StudioSingleton<StudiosPurchaseValidator>
    {
        private const string APPLE_PATH = "purchase/apple";
        private const string GOOGLE_PATH = "purchase/google";

        public StudiosPurchaseValidator()
        {
        }

        public class DalmelixValidationResult
        {
            public DalmelixValidationResult()
            {
            }
            public int Status { get; set; }

            public string ErrorMessage { get; set; }

            public DalmelixValidationResult.ServerData Data { get; set; }

            /// <summary>
            /// Marked JsonIgnore, so it is not serialized and FromJson leaves it alone. A value set
            /// before population therefore survives.
            /// </summary>
            [JsonIgnore]
            public object MyData { get; set; }

            /// <summary>
            /// Status 0 or -1 with no error message counts as success. For example, Status -1 with
            /// no message passes here but fails IsVerifiedSuccess.
            /// </summary>
            public bool IsSuccess
            {
                get
                {
                    return string.IsNullOrEmpty(this.ErrorMessage) && (this.Status == 0 || this.Status == -1);
                }
            }

            /// <summary>
            /// Requires Status 0 as well as IsSuccess.
            /// </summary>
            public bool IsVerifiedSuccess
            {
                get
                {
                    return this.IsSuccess && this.Status == 0;
                }
            }

            /// <summary>
            /// False when the answer had no Data section.
            /// </summary>
            public bool IsTest
            {
                get
                {
                    return this.Data != null && this.Data.IsTest;
                }
            }

            public void FromJson(string json)
            {
                StudioJsonConvert.PopulateObject(json, this);
            }

            public string ToJson()
            {
                return StudioJsonConvert.SerializeObjectIgnoreNull(this, Formatting.Indented);
            }

            public class ServerData
            {
                public ServerData()
                {
                }

                public bool IsTest { get; set; }
            }
        }

        /// <summary>
        /// GetPath maps these two values to their request paths.
        /// </summary>
        public enum STORE
        {
            APPLE = 0,
            GOOGLE = 1
        }

        public void Initialize()
        {

        }


        public void ValidatePurchaseApple(string transactionId, string receipt, string productId, string productName, double amount, string currency, Action<StudiosPurchaseValidator.DalmelixValidationResult> response, int? level = null, int? maxLevel = null, object myData = null)
        {
            ValidateRequestApple validateRequestApple = new ValidateRequestApple();
            // Set fills the fields common to both stores. The Apple receipt is added afterwards.
            validateRequestApple.Set(transactionId, productId, productName, amount, currency, level, maxLevel);
            validateRequestApple.receipt = receipt;
            this.ValidatePurchase(StudiosPurchaseValidator.STORE.APPLE, validateRequestApple.ToJson(), response, myData);
        }

        public void ValidatePurchaseGoogle(string transactionId, string purchaseData, string signature, string productId, string productName, double amount, string currency, Action<StudiosPurchaseValidator.DalmelixValidationResult> response, int? level = null, int? maxLevel = null, string gpBillingKey = null, object myData = null)
        {
            ValidateRequestGoogle validateRequestGoogle = new ValidateRequestGoogle();
            validateRequestGoogle.Set(transactionId, productId, productName, amount, currency, level, maxLevel);
            validateRequestGoogle.purchaseData = purchaseData;
            validateRequestGoogle.signature = signature;
            // The billing key is assigned only when given, otherwise the request object keeps its
            // own value.
            if (gpBillingKey != null)
            {
                validateRequestGoogle.gpBillingKey = gpBillingKey;
            }
            this.ValidatePurchase(StudiosPurchaseValidator.STORE.GOOGLE, validateRequestGoogle.ToJson(), response, myData);
        }
        /// <summary>
        /// Any other store value is logged as an error and gives an empty path, which
        /// ValidatePurchase passes on to SendJson unchanged.
        /// </summary>
        private string GetPath(STORE store)
        {
            if (store == StudiosPurchaseValidator.STORE.APPLE)
            {
                return APPLE_PATH;
            }
            if (store == STORE.GOOGLE)
            {
                return GOOGLE_PATH;
            }
            StudioLog.Error("Unsupported store: " + store, null);
            return string.Empty;
        }
        public void ValidatePurchase(StudiosPurchaseValidator.STORE store, string json, Action<StudiosPurchaseValidator.DalmelixValidationResult> response, object myData = null)
        {
            // Logs the full request JSON before sending.
            StudioLog.Info("Validating Purchase: " + json, null);
            string path = this.GetPath(store);
            StudioSingleton<StudioAPI>.Instance.SendJson(path, json, answer =>
            {
                // MyData is set before FromJson, and the JsonIgnore on it keeps population from
                // overwriting it.
                DalmelixValidationResult result = new DalmelixValidationResult { MyData = myData };
                if (answer == null)
                {
                    // Gives IsSuccess false while Status stays 0, so IsSuccess fails only because
                    // of the message.
                    result.ErrorMessage = "No answer";
                }
                else
                {
                    result.FromJson(answer);
                }
                // Runs on both paths, so whenever SendJson invokes the callback, the caller gets a
                // result.
                response(result);
            });
        }
    }
}
