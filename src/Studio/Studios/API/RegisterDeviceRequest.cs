/*
 * Gathers a snapshot of this device's identifiers, system details, signed-in account data and
 * analytics campaign values into one object that is sent to the server as JSON. Initialize fills
 * the fields from the engine and from whichever platform, social and analytics managers are
 * present, and leaves a field unset when its source is absent or empty. HasNewDataToUpload
 * compares a fresh snapshot with a stored copy. RemoveDuplicates then clears the fields that match
 * that copy, so mostly changed values stay set. The same type also carries the device record the
 * server returns in GetUserResponse and RegisterDeviceResponse.
 */
using System;
using Newtonsoft.Json;
using Opencoding.Console;
using UnityEngine;
using SA.Common.Pattern;
using SA.Analytics.Google;
using Studio.Studios.Utilities;

namespace Studio.Studios.API
{
    /// <summary>
    /// Property bag with public getters and setters, so the JSON serializer can write and fill
    /// every field. A new instance has all strings null and Tier at zero until Initialize or
    /// population from JSON runs.
    /// </summary>
    public class RegisterDeviceRequest
    {
        public RegisterDeviceRequest()
        {
        }

        /// <summary>
        /// Initialize copies AdvId and GameId without an emptiness check. RemoveDuplicates never
        /// clears them, so a trimmed snapshot still carries both.
        /// </summary>
        public string AdvId { get; set; }
        public string GameId { get; set; }
        /// <summary>
        /// Taken from StudioIdentifiers.AdvertiserId, unlike AdvId, which comes from
        /// StudioAdvertiserId.
        /// </summary>
        public string OrigAdvId { get; set; }
        public string AppVersion { get; set; }
        public string DeviceId { get; set; }
        public string Platform { get; set; }
        public string SysDetails { get; set; }
        public string SysLang { get; set; }
        public string Resolution { get; set; }
        public string Language { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Tier is a long that Initialize never assigns and neither comparison method reads, so it
        /// only changes when set directly or filled from JSON.
        /// </summary>
        public long Tier { get; set; }
        /// <summary>
        /// From here through DalmelixUserId, the fields are platform and social account data. Each
        /// one is filled only on its matching platform or when its manager reports a signed-in
        /// user.
        /// </summary>
        public string AndroidId { get; set; }
        public string GoogId { get; set; }
        public string GoogName { get; set; }
        public string GoogEmail { get; set; }
        public string GoogAccounts { get; set; }
        public string GCId { get; set; }
        public string GCName { get; set; }
        public string GCAlias { get; set; }
        public string IosDeviceId { get; set; }
        public string FbId { get; set; }
        public string FbName { get; set; }
        public string FbEmail { get; set; }
        public string FbAgeRange { get; set; }
        public string TwitterId { get; set; }
        public string TwitterScreenName { get; set; }
        public string DalmelixUserId { get; set; }
        /// <summary>
        /// Initialize does not fill the CB fields, and neither HasNewDataToUpload nor
        /// RemoveDuplicates looks at them.
        /// </summary>
        public string CBCampSource { get; set; }
        public string CBCampName { get; set; }
        public string CBFromAppName { get; set; }
        /// <summary>
        /// The GA fields are filled at the end of Initialize from the Google Analytics manager.
        /// HasNewDataToUpload compares them, but RemoveDuplicates never clears them, so unchanged
        /// GA values still go out whenever another field triggers an upload.
        /// </summary>
        public string GAClientId { get; set; }
        public string GAUserId { get; set; }
        public string GACampSource { get; set; }
        public string GACampName { get; set; }
        public string GAFromAppName { get; set; }
        
        /// <summary>
        /// Mutates this instance: each listed field whose value equals the one in exist is set to
        /// null. C# string equality is used, which is ordinal and case-sensitive. Two nulls count
        /// as equal and stay null. Example: Country "FR:France" in both objects becomes null, while
        /// AppVersion "1.3" against "1.2" is kept. AdvId, GameId, Tier and the CB and GA fields are
        /// not touched. Call it only after deciding to upload, since afterwards the cleared fields
        /// no longer describe the device.
        /// </summary>
        public void RemoveDuplicates(RegisterDeviceRequest exist)
        {
            // When no stored copy exists, there is nothing to compare against, so the whole
            // snapshot is kept.
            if(this == null || exist == null)
            {
                return;
            }

            // Each block below follows the same pattern. A field is cleared only on an exact
            // match, so a change in case or whitespace counts as new and the value is kept.
            if (this.AppVersion == exist.AppVersion)
            {
                this.AppVersion = null;
            }
            
            if (this.DeviceId == exist.DeviceId)
            {
                this.DeviceId = null;
            }
            
            if (this.OrigAdvId == exist.OrigAdvId)
            {
                this.OrigAdvId = null;
            }
            
            if (this.Platform == exist.Platform)
            {
                this.Platform = null;
            }
            
            if (this.SysDetails == exist.SysDetails)
            {
                this.SysDetails = null;
            }
            
            if (this.SysLang == exist.SysLang)
            {
                this.SysLang = null;
            }
            
            if (this.Resolution == exist.Resolution)
            {
                this.Resolution = null;
            }
            
            if (this.Language == exist.Language)
            {
                this.Language = null;
            }
            
            if (this.Country == exist.Country)
            {
                this.Country = null;
            }
            
            // The platform-specific fields are compared the same way. On a platform that never
            // sets them, both sides are normally null and the field stays null.
            if (this.AndroidId == exist.AndroidId)
            {
                this.AndroidId = null;
            }
            
            if (this.GoogId == exist.GoogId)
            {
                this.GoogId = null;
            }
            
            if (this.GoogEmail == exist.GoogEmail)
            {
                this.GoogEmail = null;
            }
            
            if (this.GoogName == exist.GoogName)
            {
                this.GoogName = null;
            }
            
            if (this.GoogAccounts == exist.GoogAccounts)
            {
                this.GoogAccounts = null;
            }
            
            if (this.GCId == exist.GCId)
            {
                this.GCId = null;
            }
            
            if (this.GCName == exist.GCName)
            {
                this.GCName = null;
            }
            
            if (this.GCAlias == exist.GCAlias)
            {
                this.GCAlias = null;
            }
            
            if (this.IosDeviceId == exist.IosDeviceId)
            {
                this.IosDeviceId = null;
            }
            
            // The social account fields are cleared the same way. A user who stays signed in with
            // the same details sends none of them again.
            if (this.FbId == exist.FbId)
            {
                this.FbId = null;
            }
            
            if (this.FbName == exist.FbName)
            {
                this.FbName = null;
            }
            
            if (this.FbEmail == exist.FbEmail)
            {
                this.FbEmail = null;
            }
            
            if (this.FbAgeRange == exist.FbAgeRange)
            {
                this.FbAgeRange = null;
            }
            
            if (this.TwitterId == exist.TwitterId)
            {
                this.TwitterId = null;
            }
            
            if (this.TwitterScreenName == exist.TwitterScreenName)
            {
                this.TwitterScreenName = null;
            }
            
            // DalmelixUserId is the last field cleared. The GA fields that HasNewDataToUpload
            // still compares after it are not cleared.
            if (this.DalmelixUserId == exist.DalmelixUserId)
            {
                this.DalmelixUserId = null;
            }
        }

        /// <summary>
        /// Overwrites this snapshot from live sources. Most optional fields are assigned only when
        /// their source gives a non-empty value, so they stay null on a fresh instance. On a reused
        /// instance, however, an earlier value would survive. AppVersion, Platform, SysDetails,
        /// SysLang and Resolution are always assigned.
        /// </summary>
        public void Initialize()
        {
            // Copied unconditionally, so an empty advertiser or game id is stored as it is.
            this.AdvId = StudioSingleton<StudioIdentifiers>.Instance.StudioAdvertiserId;
            this.GameId = StudioSingleton<StudioAPI>.Instance.DalmelixGameId;
            this.OrigAdvId = StudioSingleton<StudioIdentifiers>.Instance.AdvertiserId;

            // Defaults to "0" when UniRate reports a null or empty version, so AppVersion is never
            // null after this method.
            this.AppVersion = "0";
            if (!string.IsNullOrEmpty(UniRate.Instance.applicationVersion))
            {
                this.AppVersion = UniRate.Instance.applicationVersion;
            }

            // Left null when StudioIdentifiers has no device id, rather than storing an empty
            // string.
            if (!string.IsNullOrEmpty(StudioSingleton<StudioIdentifiers>.Instance.DeviceId))
            {
                this.DeviceId = StudioSingleton<StudioIdentifiers>.Instance.DeviceId;
            }

            // Starts as the RuntimePlatform name, for example "Android". On an Amazon runtime it
            // becomes "Amazon". The Underground check runs only inside that branch, so
            // "AmazonUnderground" needs both checks to pass.
            this.Platform = Application.platform.ToString();
            if (StudioLibSetting.IsAmazonRuntime())
            {
                this.Platform = "Amazon";
                if (StudioLibSetting.IsAmazonUndergroundRuntime())
                {
                    this.Platform = "AmazonUnderground";
                }
            }

            // Formats the device data into one string. For example, a handheld with 8 cores and
            // 3764 MB gives "Model=..., Name=..., Type=Handheld, OS=..., Processor=8, Ram=3764MB".
            // Any change in these values, including the device name, makes SysDetails differ on
            // the next comparison.
            this.SysDetails = string.Format("Model={0}, Name={1},Type={2}, OS={3}, Processor={4}, Ram={5}MB", 
                SystemInfo.deviceModel, 
                SystemInfo.deviceName, 
                SystemInfo.deviceType, 
                SystemInfo.operatingSystem, 
                SystemInfo.processorCount, 
                SystemInfo.systemMemorySize);

            // SysLang is the SystemLanguage enum name, for example "English". Resolution is the
            // text Unity gives for the current screen resolution.
            this.SysLang = Application.systemLanguage.ToString();
            this.Resolution = Screen.currentResolution.ToString();
            // Country and Language are stored as "code:name", for example "FR:France". When
            // UserLocale is null, both keep their previous values.
            if (StudioSingleton<StudioIdentifiers>.Instance.UserLocale != null)
            {
                this.Country = StudioSingleton<StudioIdentifiers>.Instance.UserLocale.CountryCode + ":" + StudioSingleton<StudioIdentifiers>.Instance.UserLocale.CountryName;
                this.Language = StudioSingleton<StudioIdentifiers>.Instance.UserLocale.LanguageCode + ":" + StudioSingleton<StudioIdentifiers>.Instance.UserLocale.LanguageName;
            }

            //Android
            if (Application.platform == RuntimePlatform.Android)
            {
                // Android-only block. The Android id is copied first, then the Google Play data,
                // but the latter only when the GooglePlayManager singleton already has an
                // instance.
                if (!string.IsNullOrEmpty(StudioSingleton<StudioIdentifiers>.Instance.AndroidId))
                {
                    this.AndroidId = StudioSingleton<StudioIdentifiers>.Instance.AndroidId;
                }
                if (Singleton<GooglePlayManager>.HasInstance)
                {
                    // The current account is stored as GoogEmail.
                    if (!string.IsNullOrEmpty(Singleton<GooglePlayManager>.Instance.currentAccount))
                    {
                        this.GoogEmail = Singleton<GooglePlayManager>.Instance.currentAccount;
                    }

                    // The device account list is turned into a single string through
                    // ToStudioString, and only when the list is neither null nor empty.
                    if (!StudioStringLib.IsListNullOrEmpty(Singleton<GooglePlayManager>.Instance.deviceGoogleAccountList))
                    {
                        this.GoogAccounts = Singleton<GooglePlayManager>.Instance.deviceGoogleAccountList.ToStudioString();
                    }
                    
                    // The player object is null-checked before the player id and name are read.
                    // Each of them is then copied only when non-empty.
                    if (Singleton<GooglePlayManager>.Instance.player != null)
                    {
                        if (!string.IsNullOrEmpty(Singleton<GooglePlayManager>.Instance.player.playerId))
                        {
                            this.GoogId = Singleton<GooglePlayManager>.Instance.player.playerId;
                        }
                        if (!string.IsNullOrEmpty(Singleton<GooglePlayManager>.Instance.player.name))
                        {
                            this.GoogName = Singleton<GooglePlayManager>.Instance.player.name;
                        }
                    }
                }
            }
            //iOS
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // iOS-only block. The Game Center id, display name and alias are each copied only
                // when the player exists and the value is non-empty.
                if (GameCenterManager.Player != null)
                {
                    if (!string.IsNullOrEmpty(GameCenterManager.Player.Id))
                    {
                        this.GCId = GameCenterManager.Player.Id;
                    }
                    if (!string.IsNullOrEmpty(GameCenterManager.Player.DisplayName))
                    {
                        this.GCName = GameCenterManager.Player.DisplayName;
                    }
                    if (!string.IsNullOrEmpty(GameCenterManager.Player.Alias))
                    {
                        this.GCAlias = GameCenterManager.Player.Alias;
                    }
                }
                // Each level is guarded (device, then GUID, then its Base64 text), so a missing
                // piece leaves IosDeviceId unset instead of throwing.
                if (ISN_Device.CurrentDevice != null)
                {
                    if(ISN_Device.CurrentDevice.GUID != null)
                    {
                        if(!string.IsNullOrEmpty(ISN_Device.CurrentDevice.GUID.Base64String))
                        {
                            this.IosDeviceId = ISN_Device.CurrentDevice.GUID.Base64String;
                        }
                    }
                }
            }
            //Facebook
            if(Singleton<SPFacebook>.HasInstance)
            {
                // Facebook data is read on any platform, but only when the manager exists, reports
                // a logged-in user and has user info loaded.
                if(Singleton<SPFacebook>.Instance.IsLoggedIn)
                {
                    if(Singleton<SPFacebook>.Instance.userInfo != null)
                    {
                       // The user info is read once into a local and then used for all four
                       // fields.
                       FB_UserInfo fb_user = Singleton<SPFacebook>.Instance.userInfo;
                       if(!string.IsNullOrEmpty(fb_user.Id))
                       {
                            this.FbId = fb_user.Id;
                       }
                       if(!string.IsNullOrEmpty(fb_user.Name))
                       {
                            this.FbName = fb_user.Name;
                       }
                       if(!string.IsNullOrEmpty(fb_user.Email))
                       {
                            this.FbEmail = fb_user.Email;
                       }
                       if(!string.IsNullOrEmpty(fb_user.AgeRange))
                       {
                            this.FbAgeRange = fb_user.AgeRange;
                       }
                    }  
                }
            }

            //Twitter
            if(Singleton<SPTwitter>.HasInstance)
            {
                // Twitter follows the same pattern as Facebook, gated on IsAuthed and non-null
                // user info.
                if(Singleton<SPTwitter>.Instance.IsAuthed)
                {
                    if(Singleton<SPTwitter>.Instance.userInfo != null)
                    {
                       TwitterUserInfo twitter_user = Singleton<SPTwitter>.Instance.userInfo;
                       if(!string.IsNullOrEmpty(twitter_user.id))
                       {
                            this.TwitterId = twitter_user.id;
                       }
                       if(!string.IsNullOrEmpty(twitter_user.screen_name))
                       {
                            this.TwitterScreenName = twitter_user.screen_name;
                       }
                    }  
                }
            }

            // The && short-circuits, so the UserId is read only when an instance exists.
            if (StudioSingleton<SELDAVEX>.HasInstance && !string.IsNullOrEmpty(StudioSingleton<SELDAVEX>.Instance.UserId))
            {
                this.DalmelixUserId = StudioSingleton<SELDAVEX>.Instance.UserId;
            }
            // A null Manager.Instance skips all five GA fields. Inside this block, ClientId and
            // Client are read from static members.
            if (Manager.Instance != null)
            {
                if (!string.IsNullOrEmpty(Manager.ClientId))
                {
                    this.GAClientId = Manager.ClientId;
                }
                // Client is null-checked before its UserId is read.
                if (Manager.Client != null && !string.IsNullOrEmpty(Manager.Client.UserId))
                {
                    this.GAUserId = Manager.Client.UserId;
                }
                // The campaign source is skipped when empty or when it is one of the three "not
                // set" placeholder spellings. A placeholder is therefore never stored, and it
                // cannot count as a change in HasNewDataToUpload.
                if (!string.IsNullOrEmpty(Manager.Instance.CampaignSource) && Manager.Instance.CampaignSource != "(not%20set)" && Manager.Instance.CampaignSource != "(not set)" && Manager.Instance.CampaignSource != "not set")
                {
                    this.GACampSource = Manager.Instance.CampaignSource;
                }
                // CampaignName and CampaignContent have no placeholder filter. The campaign
                // content is stored as GAFromAppName.
                if (!string.IsNullOrEmpty(Manager.Instance.CampaignName))
                {
                    this.GACampName = Manager.Instance.CampaignName;
                }
                if (!string.IsNullOrEmpty(Manager.Instance.CampaignContent))
                {
                    this.GAFromAppName = Manager.Instance.CampaignContent;
                }
            }
        }

        /// <summary>
        /// Compact JSON by default. Callers can pass Formatting.Indented for readable logs.
        /// </summary>
        public string ToJson(Formatting format = Formatting.None)
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this, format);
        }

        /// <summary>
        /// Returns true as soon as one compared field differs from old and is non-empty here. A
        /// value that disappeared does not count: if FbId was "123" in old and is null now, that
        /// field alone gives false. Example: old AppVersion "1.2" and current AppVersion "1.3"
        /// returns true at the AppVersion check. The Tier, CB and Twitter fields are not among
        /// those compared.
        /// </summary>
        public bool HasNewDataToUpload(RegisterDeviceRequest old)
        {
            if (old != null)
            {
                // Each check below has the same two conditions: the values differ, and the current
                // value is non-empty.
                if (this.AdvId != old.AdvId && !string.IsNullOrEmpty(this.AdvId))
                {
                    return true;
                }
                if (this.GameId != old.GameId && !string.IsNullOrEmpty(this.GameId))
                {
                    return true;
                }
                if (this.OrigAdvId != old.OrigAdvId && !string.IsNullOrEmpty(this.OrigAdvId))
                {
                    return true;
                }
                if (this.AppVersion != old.AppVersion && !string.IsNullOrEmpty(this.AppVersion))
                {
                    return true;
                }
                if (this.DeviceId != old.DeviceId && !string.IsNullOrEmpty(this.DeviceId))
                {
                    return true;
                }
                if (this.Platform != old.Platform && !string.IsNullOrEmpty(this.Platform))
                {
                    return true;
                }
                if (this.SysDetails != old.SysDetails && !string.IsNullOrEmpty(this.SysDetails))
                {
                    return true;
                }
                if (this.SysLang != old.SysLang && !string.IsNullOrEmpty(this.SysLang))
                {
                    return true;
                }
                if (this.Resolution != old.Resolution && !string.IsNullOrEmpty(this.Resolution))
                {
                    return true;
                }
                if (this.Language != old.Language && !string.IsNullOrEmpty(this.Language))
                {
                    return true;
                }
                if (this.Country != old.Country && !string.IsNullOrEmpty(this.Country))
                {
                    return true;
                }
                if (this.AndroidId != old.AndroidId && !string.IsNullOrEmpty(this.AndroidId))
                {
                    return true;
                }
                if (this.GoogId != old.GoogId && !string.IsNullOrEmpty(this.GoogId))
                {
                    return true;
                }
                if (this.GoogName != old.GoogName && !string.IsNullOrEmpty(this.GoogName))
                {
                    return true;
                }
                if (this.GoogEmail != old.GoogEmail && !string.IsNullOrEmpty(this.GoogEmail))
                {
                    return true;
                }
                if (this.GoogAccounts != old.GoogAccounts && !string.IsNullOrEmpty(this.GoogAccounts))
                {
                    return true;
                }
                if (this.GCId != old.GCId && !string.IsNullOrEmpty(this.GCId))
                {
                    return true;
                }
                if (this.GCName != old.GCName && !string.IsNullOrEmpty(this.GCName))
                {
                    return true;
                }
                if (this.GCAlias != old.GCAlias && !string.IsNullOrEmpty(this.GCAlias))
                {
                    return true;
                }
                if (this.IosDeviceId != old.IosDeviceId && !string.IsNullOrEmpty(this.IosDeviceId))
                {
                    return true;
                }
                if (this.FbId != old.FbId && !string.IsNullOrEmpty(this.FbId))
                {
                    return true;
                }
                if (this.FbName != old.FbName && !string.IsNullOrEmpty(this.FbName))
                {
                    return true;
                }
                if (this.FbEmail != old.FbEmail && !string.IsNullOrEmpty(this.FbEmail))
                {
                    return true;
                }
                if (this.FbAgeRange != old.FbAgeRange && !string.IsNullOrEmpty(this.FbAgeRange))
                {
                    return true;
                }
                if (this.DalmelixUserId != old.DalmelixUserId && !string.IsNullOrEmpty(this.DalmelixUserId))
                {
                    return true;
                }
                if (this.GAClientId != old.GAClientId && !string.IsNullOrEmpty(this.GAClientId))
                {
                    return true;
                }
                if (this.GAUserId != old.GAUserId && !string.IsNullOrEmpty(this.GAUserId))
                {
                    return true;
                }
                if (this.GACampSource != old.GACampSource && !string.IsNullOrEmpty(this.GACampSource))
                {
                    return true;
                }
                // The last two GA fields are folded into the return value. Reaching this point
                // means none of the earlier compared fields changed.
                return (this.GACampName != old.GACampName && !string.IsNullOrEmpty(this.GACampName)) || (this.GAFromAppName != old.GAFromAppName && !string.IsNullOrEmpty(this.GAFromAppName));
            }
            // With no stored copy, everything counts as new.
            return true;
        }
    }
}
