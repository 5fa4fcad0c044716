/*
 * Loads and displays Google Mobile Ads banner, interstitial, native express and custom native
 * template ads through a single instance. Each ad type follows the same path: a Create method
 * builds the ad object and a reusable AdRequest, then a Refresh or Load method sends the request
 * and wires up the load and failure handlers. Those handlers set the matching loaded flag; banners
 * and native ads are shown as soon as they load, and every failure retries at once. Only the
 * interstitial is created at start, and Update keeps re-requesting it on a countdown while none is
 * ready. UpdateAdmobIdFromServer rebuilds any ad whose ID changed, tearing down the old object
 * before creating the new one.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdmobHelper : MonoBehaviour {

	public static AdmobHelper instance;

	public BannerView bannerAd;
	public InterstitialAd interstitialAd;
	public NativeExpressAdView nativeAd;
	public AdLoader customNativeAdLoader;
	public CustomNativeTemplateAd customNativeAdTemplate;

	public bool admobBannerLoaded = false;
	public string admobBannerId;
	public bool admobInterstitialLoaded = false;
	public string admobInterstitialId;
	public bool admobNativeLoaded = false;
	public string admobNativeId;
	public bool admobCustomNativeLoaded = false;
	public string admobCustomNativeId;
	public string admobCustomNativeTemplateId;

	/// <summary>
	/// Last ID accepted from UpdateAdmobIdFromServer for each ad type; an incoming value equal to
	/// it is ignored so the live ad is not rebuilt.
	/// </summary>
	public string admobBannerIdFromServer;
	public string admobInterstitialIdFromServer;
	public string admobNativeIdFromServer;
	public string admobCustomNativeIdFromServer;

	public float maxTimeToLoadBannerAd;
	public float maxTimeToLoadInterstitialAd;
	public float maxTimeToLoadNativeAd;
	public float maxTimeToLoadCustomNativeAd;

	/// <summary>
	/// Each countdown is reset to its max value on every load attempt, but only the interstitial
	/// countdown is decremented, in Update.
	/// </summary>
	private float currentTimeToLoadBannerAd;
	private float currentTimeToLoadInterstitialAd;
	private float currentTimeToLoadNativeAd;
	private float currentTimeToLoadCustomNativeAd;

	/// <summary>
	/// Built once and reused for every later load, except the custom native request, which
	/// CreateCustomNative rebuilds on each call.
	/// </summary>
	private AdRequest bannerRequest;
	private AdRequest interstitialRequest;
	private AdRequest nativeRequest;
	private AdRequest customNativeRequest;

    void Awake()
    {
        // The first instance wins; a later one destroys its own GameObject and returns before it
        // can overwrite instance.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
    }

	// Use this for initialization
	void Start () {
		CreateInterstitial ();
	}
	
	// Update is called once per frame
	void Update () {
		// While no interstitial is ready, the countdown drains each frame. With
		// maxTimeToLoadInterstitialAd = 30, a load is retried about every 30 seconds. The reset
		// comes first, so a failed load waits a full period instead of firing again next frame.
		if (!IsInterstitialLoaded ()) {
			currentTimeToLoadInterstitialAd -= Time.deltaTime;
			if (currentTimeToLoadInterstitialAd < 0) {
				currentTimeToLoadInterstitialAd = maxTimeToLoadInterstitialAd;
				LoadInterstitial ();
			}
		}
	}

	public void UpdateAdmobIdFromServer (string theBannerId, string theInterstitialId, string theNativeId, string theCustomNativeId) {
		// string.Compare returns 0 for equal strings, including two nulls, so an unchanged ID
		// leaves the ad alone; a changed but null or empty ID is skipped too, keeping the current
		// ad.
		if (string.Compare (theBannerId, admobBannerIdFromServer) == 0) {

		} else {
			if (!string.IsNullOrEmpty (theBannerId)) {
				// The old view is destroyed and cleared first because CreateBanner only builds a
				// view when bannerAd is null, so this is what makes it use the new ID.
				if (bannerAd != null) {
					bannerAd.Destroy ();
					bannerAd = null;
				}
				admobBannerId = theBannerId;
				admobBannerIdFromServer = theBannerId;
				admobBannerLoaded = false;
				Debug.Log ("========= updating banner id");
				CreateBanner ();
			}
		}

		if (string.Compare (theInterstitialId, admobInterstitialIdFromServer) == 0) {

		} else {
			if (!string.IsNullOrEmpty (theInterstitialId)) {
				if (interstitialAd != null) {
					interstitialAd.Destroy ();
					interstitialAd = null;
				}
				admobInterstitialLoaded = false;
				admobInterstitialId = theInterstitialId;
				admobInterstitialIdFromServer = theInterstitialId;
				Debug.Log ("========= updating interstitial id");
				CreateInterstitial ();
			}
		}

		if (string.Compare (theNativeId, admobNativeIdFromServer) == 0) {

		} else {
			if (!string.IsNullOrEmpty (theNativeId)) {
				if (nativeAd != null) {
					nativeAd.Destroy ();
					nativeAd = null;
				}
				admobNativeLoaded = false;
				admobNativeId = theNativeId;
				admobNativeIdFromServer = theNativeId;
				Debug.Log ("========= updating native id");
				CreateNative ();
			}
		}

		if (string.Compare (theCustomNativeId, admobCustomNativeIdFromServer) == 0) {

		} else {
			if (!string.IsNullOrEmpty (theCustomNativeId)) {
				admobCustomNativeLoaded = false;
				// Dropping the reference is enough here because CreateCustomNative builds a new
				// loader on every call.
				customNativeAdLoader = null;
				admobCustomNativeId = theCustomNativeId;
				admobCustomNativeIdFromServer = theCustomNativeId;
				Debug.Log ("========= updating Custom native id");
				CreateCustomNative ();
			}
		}
	}

	// admob banner

	public void CreateBanner () {
		Debug.Log("CreateBanner =================================");
		if (bannerAd == null) {
			// Built only when none exists, so an existing banner keeps the ID it was created with.
			bannerAd = new BannerView(admobBannerId, 
				AdSize.Banner, 
				AdPosition.Bottom);
		}

		if (bannerRequest == null) {
			bannerRequest = new AdRequest.Builder().Build();
		}

		// start a new try
		currentTimeToLoadBannerAd = maxTimeToLoadBannerAd;
		RefreshBanner ();
	}

	void RefreshBanner () {
		if (bannerAd == null) {
			CreateBanner ();
		} else {
			Debug.Log("RefreshBanner =================================");
			bannerAd.LoadAd(bannerRequest);
			// Handlers are removed before being added, so repeated refreshes leave exactly one
			// subscription of each.
			bannerAd.OnAdLoaded -= HandleOnBannerAdLoaded;
			bannerAd.OnAdFailedToLoad -= HandleOnBannerAdFailedToLoad;
			bannerAd.OnAdLoaded += HandleOnBannerAdLoaded;
			bannerAd.OnAdFailedToLoad += HandleOnBannerAdFailedToLoad;

			currentTimeToLoadBannerAd = maxTimeToLoadBannerAd;
		}
	}

	// admob interstitial

	public bool IsInterstitialLoaded () {
		if (interstitialAd == null) {
			return false;
		}

		// When the local flag and the SDK disagree about whether an ad is ready, the flag is
		// cleared and a load is requested to bring them back in step.
		if ((interstitialAd.IsLoaded () && !admobInterstitialLoaded) || (!interstitialAd.IsLoaded () && admobInterstitialLoaded)) {
			admobInterstitialLoaded = false;
			LoadInterstitial ();
		}

		// True only when both the flag and the SDK report ready; after a mismatch above, this is
		// false because the flag was just cleared.
		return (admobInterstitialLoaded && interstitialAd.IsLoaded ());
	}

	public void CreateInterstitial () {
		if (interstitialAd == null) {
			interstitialAd = new InterstitialAd(admobInterstitialId);
		}

		if (interstitialRequest == null) {
			interstitialRequest = new AdRequest.Builder().Build();
		}

		LoadInterstitial ();
		// start a new try
		currentTimeToLoadInterstitialAd = maxTimeToLoadInterstitialAd;
	}

	public void LoadInterstitial () {
		if (interstitialAd == null) {
			CreateInterstitial ();
		} else {
			// No request is sent while an ad is already flagged as loaded, so a ready interstitial
			// is never replaced by a new load.
			if (!admobInterstitialLoaded) {
				interstitialAd.LoadAd(interstitialRequest);
				interstitialAd.OnAdLoaded -= HandleOnInterstitialAdLoaded;
				interstitialAd.OnAdFailedToLoad -= HandleOnInterstitialAdFailedToLoad;
				interstitialAd.OnAdLoaded += HandleOnInterstitialAdLoaded;
				interstitialAd.OnAdFailedToLoad += HandleOnInterstitialAdFailedToLoad;

				// start a new try
				currentTimeToLoadInterstitialAd = maxTimeToLoadInterstitialAd;
			}
		}
	}

	public void ShowInterstitial () {
		// The flag is cleared after Show and before reloading; if it stayed true, LoadInterstitial
		// would skip the request.
		if (admobInterstitialLoaded) {
			interstitialAd.Show();
			admobInterstitialLoaded = false;
			LoadInterstitial ();
		} else {
			LoadInterstitial ();
		}
	}

	// admob native
	public void CreateNative () {
		// Without an ID nothing is built, which also stops the RefreshNative-to-CreateNative
		// handoff from looping when nativeAd stays null.
		if (string.IsNullOrEmpty (admobNativeId)) {
			return;
		}

		if (nativeAd == null) {
			nativeAd = new NativeExpressAdView(admobNativeId, 
				new AdSize(320, 150), 
				AdPosition.Center);
		}

		if (nativeRequest == null) {
			nativeRequest = new AdRequest.Builder().Build();
		}

		// start a new try
		currentTimeToLoadNativeAd = maxTimeToLoadNativeAd;
		RefreshNative ();
	}

	public void RefreshNative () {
		if (nativeAd == null) {
			CreateNative ();
		} else {
			nativeAd.LoadAd(nativeRequest);
			nativeAd.OnAdLoaded -= HandleOnNativeAdLoaded;
			nativeAd.OnAdFailedToLoad -= HandleOnNativeAdFailedToLoad;
			nativeAd.OnAdLoaded += HandleOnNativeAdLoaded;
			nativeAd.OnAdFailedToLoad += HandleOnNativeAdFailedToLoad;
			// start a new try
			currentTimeToLoadNativeAd = maxTimeToLoadNativeAd;
		}
	}

	// admob custom native

	public void CreateCustomNative () {
		// Unlike the other ad types, a new loader and request are built on every call, and
		// RefreshCustomNative then subscribes the handlers on that new loader.
		customNativeAdLoader = new AdLoader.Builder(admobCustomNativeId).ForCustomNativeAd(admobCustomNativeTemplateId).Build();
		customNativeRequest = new AdRequest.Builder().Build();
		// start a new try
		currentTimeToLoadCustomNativeAd = maxTimeToLoadCustomNativeAd;
		RefreshCustomNative ();
	}

	public void RefreshCustomNative () {
		if (customNativeAdLoader == null) {
			CreateCustomNative ();
		} else {
			customNativeAdLoader.LoadAd(customNativeRequest);
			customNativeAdLoader.OnCustomNativeTemplateAdLoaded -= HandleCustomNativeAdLoaded;
			customNativeAdLoader.OnAdFailedToLoad -= HandleCustomNativeAdFailedToLoad;
			customNativeAdLoader.OnCustomNativeTemplateAdLoaded += HandleCustomNativeAdLoaded;
			customNativeAdLoader.OnAdFailedToLoad += HandleCustomNativeAdFailedToLoad;
			currentTimeToLoadCustomNativeAd = maxTimeToLoadCustomNativeAd;
		}
	}

	#region admob banner callback events
	
	public void HandleOnBannerAdLoaded(object sender, EventArgs args)
	{
		print("Banner loaded.");
		admobBannerLoaded = true;
		// Banners are displayed as soon as they load, without any caller asking.
		bannerAd.Show ();
	}
	
	public void HandleOnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Banner Failed to load: " + args.Message);
		admobBannerLoaded = false;
		// A failed load retries immediately through RefreshBanner, with no delay between attempts.
		RefreshBanner ();
	}
	#endregion

	#region admob interstitial callback events
	public void HandleOnInterstitialAdLoaded(object sender, EventArgs args)
	{
		print("Interstitial loaded.");
		admobInterstitialLoaded = true;
	}
	
	public void HandleOnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Interstitial Failed to load: " + args.Message);
		admobInterstitialLoaded = false;
		// Retries immediately; because the flag was just cleared, LoadInterstitial will send a new
		// request.
		LoadInterstitial ();
	}
	#endregion

	#region admob native callback events
	public void HandleOnNativeAdLoaded(object sender, EventArgs args)
	{
		print("Native loaded.");
		admobNativeLoaded = true;
		nativeAd.Show ();
	}
	
	public void HandleOnNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Native Failed to load: " + args.Message);
		admobNativeLoaded = false;
		RefreshNative ();
	}
	#endregion

	#region admob custom native
	private void HandleCustomNativeAdLoaded(object sender, CustomNativeEventArgs args)
	{
		// The loaded template ad is kept for other code to read its assets; the logs read its
		// MainImage texture and Headline text.
		customNativeAdTemplate = args.nativeAd;
		admobCustomNativeLoaded = true;
        Debug.Log("texture custom native : "+customNativeAdTemplate.GetTexture2D("MainImage"));
		Debug.Log ("headline : " + customNativeAdTemplate.GetText ("Headline"));
	}
	
	public void HandleCustomNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Native Failed to load: " + args.Message);
		admobCustomNativeLoaded = false;
		RefreshCustomNative ();
	}
	#endregion

	/// <summary>
	/// Releases the banner, interstitial and native views when they exist; the custom native loader
	/// and template ad are not touched here.
	/// </summary>
	void OnDestroy()
	{
		if (bannerAd != null) {
			bannerAd.Destroy();
		}
		Debug.Log("Banner was destroyed!");
		if (interstitialAd != null) {
			interstitialAd.Destroy();
		}
		Debug.Log("Interstitial was destroyed!");
		if (nativeAd != null) {
			nativeAd.Destroy();
		}
		Debug.Log("Native was destroyed!");
	}
}
