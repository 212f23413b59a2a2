/*
 * Holds the player's Amazon Cognito identity and signs in with a Facebook or Google token. The
 * credentials object is created lazily from the SELDAVEX identity pool and Region, and dropped on
 * Logout, so the next access builds a fresh one. When IsAccessException sees a
 * NotAuthorizedException, it logs out and, 1.5 unscaled seconds later, repeats the last login
 * style.
 */
using System;

using Amazon.CognitoIdentity;
using Amazon.CognitoIdentity.Model;
using Amazon.Runtime;
using Amazon;

using Facebook.Unity;

using UnityEngine;
using SA.Common.Pattern;

namespace Studio.Studios
{
    public class StudioLogin : StudioSingleton<StudioLogin>
    {
        #region Variables

        public string CognitoId                = string.Empty;
        /// <summary>
        /// Used only when the credentials are first created; a change takes effect only after
        /// Logout has dropped them.
        /// </summary>
        public RegionEndpoint Region           = RegionEndpoint.USEast1;
        public bool IsLoggedIn                 = false;
        private CognitoAWSCredentials _cognitoCredentials;

        #endregion Variables

        #region Credentials

        /// <summary>
        /// Callers should not keep the returned object across Logout, because the next access
        /// builds a different one.
        /// </summary>
        public CognitoAWSCredentials CognitoCredentials
        {
            get
            {
                if (_cognitoCredentials == null)
                {
                    _cognitoCredentials = new CognitoAWSCredentials(StudioSingleton<SELDAVEX>.Instance.IdentityPoolId, Region);
                }
                return _cognitoCredentials;
            }
        }

        public AWSCredentials Credentials
        {
            get
            {
                return CognitoCredentials;
            }
        }

        #endregion Credentials

        #region Login
        
        /// <summary>
        /// Returns false for null without logging. Any other exception is logged, and only an exact
        /// NotAuthorizedException type, not a subclass, triggers reauthentication and returns true.
        /// </summary>
        public bool IsAccessException(Exception ex)
        {
            if (ex == null)
            {
                return false;
            }

            StudioLog.Exception(ex,this);
            if (ex.GetType() == typeof(NotAuthorizedException))
            {
                ReAuthenticate();
                return true;
            }

            return false;
        }

        void ReAuthenticate()
        {
            Debug.LogWarning("logging out");
            // Any pending tween on this object is cancelled first, so repeated access errors leave
            // a single delayed ReLogin.
            LeanTween.cancel(gameObject);
            Logout();

            LeanTween.delayedCall(gameObject, 1.5f, () => 
            {
                ReLogin();
            }).setIgnoreTimeScale(true);
        }

        protected override void AppIsQuiting()
        {
            base.AppIsQuiting();
            // Keeps a pending ReLogin from firing while the app shuts down.
            LeanTween.cancel(gameObject);
        }

        enum MyLoginStyle
        {
            ANONYMOUS,
            FACEBOOK,
            GOOGLE
        }

        /// <summary>
        /// Defaults to ANONYMOUS, for which ReLogin does nothing.
        /// </summary>
        MyLoginStyle myLogin;

        /// <summary>
        /// With userChanged, the old Cognito identity is cleared first. Only when SELDAVEX is
        /// ENABLED is the current Facebook access token added, the identity id stored and
        /// IsLoggedIn set.
        /// </summary>
        public void LoginFacebook(bool userChanged = false)
        {
            if(userChanged)
            {
                // clear out old cognito handle.
                Logout();
            }

            if(StudioSingleton<SELDAVEX>.Instance.ENABLED)
            {
                myLogin = MyLoginStyle.FACEBOOK;
                CognitoCredentials.AddLogin("graph.facebook.com", AccessToken.CurrentAccessToken.TokenString);
                CognitoId = CognitoCredentials.GetIdentityId();
                IsLoggedIn = true;
            }
        }

        

        public void LoginGoogle()
        {
            if(StudioSingleton<SELDAVEX>.Instance.ENABLED)
            {
                myLogin = MyLoginStyle.GOOGLE;
                CognitoCredentials.AddLogin("accounts.google.com", Singleton<GooglePlayManager>.Instance.loadedAuthToken);
                CognitoId = CognitoCredentials.GetIdentityId();
                IsLoggedIn = true;
            }
        }

        int reLoginCnt;
        private void ReLogin()
        {
            StudioLog.Warn("--ReLogin--");
            // The count rises before the check, so the first and second calls log in again and the
            // third and later calls return at once.
            reLoginCnt++;
            if(reLoginCnt >= 3)
            {
                return;
            }
            switch(myLogin)
            {
                case MyLoginStyle.ANONYMOUS:
                {
                    // do nothing
                }
                break;
                case MyLoginStyle.FACEBOOK:
                {
                    LoginFacebook(false);
                }
                break;
                case MyLoginStyle.GOOGLE:
                {
                    LoginGoogle();
                }
                break;
            }
        }

        /// <summary>
        /// Clears the credentials and the cached identity, then drops the instance, so the next
        /// CognitoCredentials access creates a new one. Finally it tells SELDAVEX that the user
        /// logged out.
        /// </summary>
        public void Logout()
        {
            StudioLog.Warn("Logging out from Dalmelix");
            CognitoCredentials.ClearCredentials();
            CognitoCredentials.ClearIdentityCache();
            _cognitoCredentials             = null;
            CognitoId                       = string.Empty;
            IsLoggedIn                      = false;

            StudioSingleton<SELDAVEX>.Instance.UserLoggedOut();
        }

        #endregion Login
    }
}
