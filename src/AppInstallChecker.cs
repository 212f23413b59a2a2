/*
 * Finds which cross-promoted apps in the downloaded config are not installed, picks one of them by
 * weight and pre-downloads its images. After each config update, Update runs every frame until
 * AllChecked is set. On each frame it starts an install check on the next unchecked app, and it
 * copies each app known to be missing into canPromote with URLs prefixed by PromoAppDir. Android
 * results arrive later through OnPackageCheckResult, while iOS and other platforms set the status
 * at once. Per-URL view counts kept in obscured prefs decide which icon and interstitial image is
 * used.
 */
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using Studio;
using UnityEngine;

public class AppInstallChecker : StudioSingleton<AppInstallChecker>
{
	public bool AllChecked;

	/// <summary>
	/// Obscured-prefs key under which the URL view counts are stored as JSON.
	/// </summary>
	private string PP_KEY = "AppInstallChecker.ViewCount";

	private Dictionary<string, int> viewCount = new Dictionary<string, int>();

	/// <summary>
	/// Returned by toPromote when the config has no list, so callers can iterate without a null
	/// test.
	/// </summary>
	private List<PromoApp> EMPTY_LIST = new List<PromoApp>();

	public List<PromoApp> canPromote = new List<PromoApp>();

	/// <summary>
	/// Cached weighted pick; Viewed clears it so the next request draws again.
	/// </summary>
	private PromoApp toPromoteNext;

	/// <summary>
	/// True while an Android package query is pending; Check starts no other query until the result
	/// arrives.
	/// </summary>
	private bool isChecking;

	public void Initialize()
	{
		viewCount = StudioJsonConvert.DeserializeObscuredPrefs<Dictionary<string, int>>(PP_KEY);
		// A null result is replaced with an empty map, so lookups never fail on a missing
		// dictionary.
		if (viewCount == null)
		{
			viewCount = new Dictionary<string, int>();
		}
	}

	private int GetViewCount(string url)
	{
		if (viewCount.ContainsKey(url))
		{
			return viewCount[url];
		}
		return 0;
	}

	/// <summary>
	/// Returns the URL with the fewest recorded views, and ties keep the earlier entry; e.g. counts
	/// a:2, b:0, c:0 give b. A null or empty list gives null.
	/// </summary>
	public string GetLowestViewed(List<string> urls)
	{
		if (urls == null || urls.Count == 0)
		{
			return null;
		}
		string lowest = urls[0];
		foreach (string url in urls)
		{
			if (GetViewCount(lowest) > GetViewCount(url))
			{
				lowest = url;
			}
		}
		return lowest;
	}

	/// <summary>
	/// Counts change only in memory here; Save writes them to prefs.
	/// </summary>
	public void Viewed(string url)
	{
		if (!viewCount.ContainsKey(url))
		{
			viewCount[url] = 0;
		}
		viewCount[url]++;
		// Clearing the cached pick makes the next GetAppToPromote draw a new app.
		toPromoteNext = null;
	}

	protected override void Save()
	{
		base.Save();
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY, StudioJsonConvert.Serialize(viewCount));
	}

	protected override void RefreshPause()
	{
		base.RefreshPause();
		// Reloads the view counts from prefs on pause or resume.
		Initialize();
	}

	public List<PromoApp> toPromote
	{
		get
		{
			if (StudioSingleton<ConfigDownloader>.HasInstance && StudioSingleton<ConfigDownloader>.Instance.config != null && StudioSingleton<ConfigDownloader>.Instance.config.toPromote != null)
			{
				return StudioSingleton<ConfigDownloader>.Instance.config.toPromote;
			}
			return EMPTY_LIST;
		}
	}

	private void AddToCanPromote(PromoApp orig)
	{
		// Adds a copy rather than the config item, so the URLs get the PromoAppDir prefix while
		// the config item stays unchanged.
		canPromote.Add(new PromoApp(orig, StudioSingleton<ConfigDownloader>.Instance.config.PromoAppDir));
	}

	/// <summary>
	/// Two entries match when both iosId and package are equal; Update uses this to avoid adding
	/// the same app on later frames.
	/// </summary>
	private bool CanPromoteContains(PromoApp orig)
	{
		foreach (PromoApp item in canPromote)
		{
			if (item.iosId == orig.iosId && item.package == orig.package)
			{
				return true;
			}
		}
		return false;
	}

	private void OnPackageCheckResult(AN_PackageCheckResult result)
	{
		// Unity's overloaded comparison makes this false once the component is destroyed, so a
		// late native callback does nothing.
		if (this != null)
		{
			UpdateStatusAndroid(result.packageName, result.IsSucceeded);
			isChecking = false;
		}
	}

	private void UpdateStatusAndroid(string packageName, bool isInstalled)
	{
		// Sets the status on the config's own item, matched by package name; the next Update adds
		// it to canPromote if it is missing.
		foreach (PromoApp item in toPromote)
		{
			if (item.package == packageName)
			{
				item.status = (isInstalled ? PromoApp.Status.INSTALLED : PromoApp.Status.NOT_INSTALLED);
				return;
			}
		}
		StudioLog.Error("Package not found: " + packageName);
	}

	private bool IsValidApp(PromoApp p)
	{
		if (p == null)
		{
			return false;
		}
		// On Amazon builds an app needs an amazonId; elsewhere it needs a package name.
		if (StudioLibSetting.IsAmazon())
		{
			return !string.IsNullOrEmpty(p.amazonId);
		}
		return !string.IsNullOrEmpty(p.package);
	}

	private void Update()
	{
		if (AllChecked || toPromote == null)
		{
			return;
		}
		// The scan returns at the first valid app whose status is still NONE, so at most one check
		// starts per frame, in list order. AllChecked is set only after a pass that finds no such
		// app.
		foreach (PromoApp item in toPromote)
		{
			if (IsValidApp(item))
			{
				if (item.status == PromoApp.Status.NOT_INSTALLED && !CanPromoteContains(item))
				{
					AddToCanPromote(item);
				}
				else if (item.status == PromoApp.Status.NONE)
				{
					Check(item);
					return;
				}
			}
		}
		AllChecked = true;
		// Picks the app now, so its images start downloading before it is shown.
		GetAppToPromote();
	}

	private void Start()
	{
		ConfigDownloader.ConfigUpdated -= UpdatePromoApps;
		ConfigDownloader.ConfigUpdated += UpdatePromoApps;
		AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
		AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
		StudioLog.Info("Initialize: " + SA.Common.Pattern.Singleton<AndroidNativeUtility>.Instance.name);
	}

	protected override void AppIsQuiting()
	{
		base.AppIsQuiting();
		ConfigDownloader.ConfigUpdated -= UpdatePromoApps;
		AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
	}

	public void UpdatePromoApps()
	{
		AllChecked = false;
	}

	public PromoApp GetAppToPromote()
	{
		if (toPromoteNext == null)
		{
			toPromoteNext = CalculateNextAppToPromote();
		}
		return toPromoteNext;
	}

	/// <summary>
	/// Weighted draw: e.g. weights 3 and 1 give a total of 4, and the integer draw falls in 0–3;
	/// draws 0–2 land on the first app and 3 lands on the second.
	/// </summary>
	private PromoApp CalculateNextAppToPromote()
	{
		if (canPromote == null || canPromote.Count == 0)
		{
			return null;
		}
		int totalWeight = 0;
		foreach (PromoApp app in canPromote)
		{
			totalWeight += app.weightage;
		}
		int draw = UnityEngine.Random.Range(0, totalWeight);
		foreach (PromoApp app in canPromote)
		{
			draw -= app.weightage;
			if (draw < 0)
			{
				return CacheApp(app);
			}
		}
		// Reached when no subtraction goes below zero, such as when every weight is zero; a
		// uniform random app is picked instead.
		return CacheApp(StudioRandom.pickRandom(canPromote));
	}

	private PromoApp CacheApp(PromoApp app)
	{
		if (app != null)
		{
			// Downloads the least-viewed icon and interstitial image so they are cached; CacheOnly
			// ignores the texture.
			StudioSingleton<DownloadImage>.Instance.Download(GetLowestViewed(app.iconUrls), CacheOnly);
			StudioSingleton<DownloadImage>.Instance.Download(GetLowestViewed(app.interstitialUrls), CacheOnly);
		}
		return app;
	}

	private void CacheOnly(Texture2D dummy)
	{
	}

	private void Check(PromoApp app)
	{
		if (isChecking || app == null)
		{
			return;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			if (StudioLibSetting.IsAmazon())
			{
				return;
			}
			// The app matching Communicator.PACKAGE counts as installed, so it is never promoted.
			if (app.package == Communicator.PACKAGE)
			{
				app.status = PromoApp.Status.INSTALLED;
			}
			else if (!string.IsNullOrEmpty(app.package) && Singleton<AndroidNativeUtility>.HasInstance)
			{
				isChecking = true;
				Singleton<AndroidNativeUtility>.Instance.CheckIsPackageInstalled(app.package);
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (app.iosId == "YOUR_IOS_APP_ID")
			{
				app.status = PromoApp.Status.INSTALLED;
			}
			else if (!string.IsNullOrEmpty(app.iosUrl))
			{
				// On iOS an app counts as installed when its URL can be opened.
				app.status = (SA.IOSNative.System.SharedApplication.CheckUrl(app.iosUrl) ? PromoApp.Status.INSTALLED : PromoApp.Status.NOT_INSTALLED);
			}
		}
		else
		{
			// Every other platform treats each app as not installed.
			app.status = PromoApp.Status.NOT_INSTALLED;
		}
	}
}

/// <summary>
/// Promotion entry read from the config; status starts as NONE and is filled in by
/// AppInstallChecker.
/// </summary>
[Serializable]
public class PromoApp
{
	public enum Status
	{
		NONE,
		NOT_INSTALLED,
		INSTALLED
	}

	public string name { get; set; }

	public string description { get; set; }

	public string package { get; set; }

	public string iosId { get; set; }

	public string amazonId { get; set; }

	public string iosUrl { get; set; }

	public List<string> iconUrls { get; set; }

	public List<string> interstitialUrls { get; set; }

	public int rankOrder { get; set; }

	public int weightage { get; set; }

	public Status status { get; set; }

	public PromoApp()
	{
		iconUrls = new List<string>();
		interstitialUrls = new List<string>();
		rankOrder = 0;
		status = Status.NONE;
	}

	/// <summary>
	/// Copies the entry and prefixes each icon and interstitial URL with baseUrl; status stays
	/// NONE, as set by this().
	/// </summary>
	public PromoApp(PromoApp copy, string baseUrl)
		: this()
	{
		name = copy.name;
		description = copy.description;
		package = copy.package;
		iosId = copy.iosId;
		amazonId = copy.amazonId;
		iosUrl = copy.iosUrl;
		rankOrder = copy.rankOrder;
		weightage = copy.weightage;
		foreach (string iconUrl in copy.iconUrls)
		{
			iconUrls.Add(baseUrl + iconUrl);
		}
		foreach (string interstitialUrl in copy.interstitialUrls)
		{
			interstitialUrls.Add(baseUrl + interstitialUrl);
		}
	}

	public override string ToString()
	{
		// Renders the entry as JSON.
		return StudioJsonConvert.Serialize(this);
	}
}
