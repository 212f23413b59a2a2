// Stand-in for the AWS SDK for Unity (Amazon.*): Cognito gives a local identity. The identity of a set
// of logins is made from the pool and the logins, so the same login always gets the same identity;
// with no login the identity is anonymous to this install. Logging settings are kept as given.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Amazon
{
    public enum LoggingOptions { None, UnityLogger }
    public enum ResponseLoggingOption { Never, OnError, Always }
    public enum LogMetricsFormatOption { Standard, JSON }

    public class RegionEndpoint
    {
        RegionEndpoint(string systemName) { SystemName = systemName; }
        public string SystemName { get; private set; }
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");
    }

    public static class AWSConfigs
    {
        public static Util.LoggingConfig LoggingConfig { get; } = new Util.LoggingConfig();
    }

    public class UnityInitializer : MonoBehaviour
    {
        public static void AttachToGameObject(GameObject gameObject)
        {
            if (gameObject.GetComponent<UnityInitializer>() == null) gameObject.AddComponent<UnityInitializer>();
        }
    }
}

namespace Amazon.Util
{
    public class LoggingConfig
    {
        public LoggingOptions LogTo { get; set; }
        public ResponseLoggingOption LogResponses { get; set; }
        public int LogResponsesSizeLimit { get; set; }
        public bool LogMetrics { get; set; }
        public LogMetricsFormatOption LogMetricsFormat { get; set; }
    }
}

namespace Amazon.Runtime
{
    public abstract class AWSCredentials { }

    public abstract class RefreshingAWSCredentials : AWSCredentials
    {
        public virtual void ClearCredentials() { }
    }
}

namespace Amazon.CognitoIdentity.Model
{
    public class NotAuthorizedException : Exception
    {
        public NotAuthorizedException(string message) : base(message) { }
    }
}

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : Runtime.RefreshingAWSCredentials
    {
        readonly string identityPoolId;
        readonly SortedDictionary<string, string> logins = new SortedDictionary<string, string>();
        readonly string anonymous = Guid.NewGuid().ToString();
        string identityId;

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            this.identityPoolId = identityPoolId;
            Region = region;
        }

        public RegionEndpoint Region { get; private set; }

        public void AddLogin(string providerName, string token)
        {
            if (string.IsNullOrEmpty(token)) throw new ArgumentException("A login needs a token", "token");
            logins[providerName] = token;
            identityId = null;
        }

        public string GetIdentityId()
        {
            if (identityId == null)
            {
                var key = new StringBuilder(identityPoolId);
                if (logins.Count == 0) key.Append('|').Append(anonymous);
                foreach (KeyValuePair<string, string> login in logins) key.Append('|').Append(login.Key).Append('=').Append(login.Value);
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(key.ToString()));
                identityId = Region.SystemName + ":" + new Guid(new ArraySegment<byte>(hash, 0, 16).ToArray());
            }
            return identityId;
        }

        public void ClearIdentityCache() { identityId = null; }

        public override void ClearCredentials() { logins.Clear(); identityId = null; }
    }
}
