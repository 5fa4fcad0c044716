using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

public class FBAudienceNetwork : MonoBehaviour {

	public static FBAudienceNetwork instance;

	AdView adView;
	bool isAdviewLoaded = false;

	InterstitialAd interstitialAd;
	private bool isInterstitialLoaded;

	public NativeAd nativeAd;
	private bool isNativeLoaded;

	public string fbBannerId;
	public string fbInterstitialId;
	public string fbNativeId;

	public Camera nativeCamera;

	public string linkNativeIndication;

	public float currentTimeSinceLastBannerCreationAttempt;
	public float currentTimeSinceLastInterstitialCreationAttempt;
	public float currentTimeSinceLastNativeCreationAttempt;
	public float maxTimeToRefreshNativeAd = 30;

	[Header("Text:")]
	public Text title;
	public Text socialContext;

	[Header("Images:")]
	public Image coverImage;
	public Image iconImage;
	
	[Header("Buttons:")]
	public Text callToAction;
	public Button callToActionButton;

	void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        // Marker string callers can use to tag native placements from this network.
        linkNativeIndication = "|fan-native|";
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void CreateBanner () {
		var newAdView = new AdView(fbBannerId, AdSize.BANNER_HEIGHT_50);
		if (adView)
			adView.Dispose();
		adView = newAdView;
		adView.Register(gameObject);
		// The banner, interstitial and native attempt times are all reset from
		// maxTimeToRefreshNativeAd; nothing in this class counts them down.
		currentTimeSinceLastBannerCreationAttempt = maxTimeToRefreshNativeAd;
		
		// Set delegates to get notified on changes or when the user interacts with the ad.
		adView.AdViewDidLoad = (() => {
			Debug.Log("Ad view loaded.");
			isAdviewLoaded = true;
			ShowAdBanner ();
		});
		newAdView.AdViewDidFailWithError = ((string error) => {
			Debug.Log("Ad view failed to load with error: " + error);
		});
		newAdView.AdViewWillLogImpression = (() => {
			Debug.Log("Ad view logged impression.");
		});
		newAdView.AdViewDidClick = (() => {
			Debug.Log("Ad view clicked.");
		});
		// Initiate a request to load an ad.
		newAdView.LoadAd();
	}

	public void ShowAdBanner () {
		if (isAdviewLoaded) {
			adView.Show (0);
		}
	}

	public void CreateInterstitial () {
		var interAd = new InterstitialAd(fbInterstitialId);
		if (interstitialAd != null)
			interstitialAd.Dispose();
		interstitialAd = interAd;
		interstitialAd.Register(gameObject);
		currentTimeSinceLastInterstitialCreationAttempt = maxTimeToRefreshNativeAd;
		
		// Set delegates to get notified on changes or when the user interacts with the ad.
		interstitialAd.InterstitialAdDidLoad = (() => {
			Debug.Log("Interstitial ad loaded.");
			isInterstitialLoaded = true;
		});
		interAd.InterstitialAdDidFailWithError = ((string error) => {
			Debug.Log("Interstitial ad failed to load with error: " + error);
		});
		interAd.InterstitialAdWillLogImpression = (() => {
			Debug.Log("Interstitial ad logged impression.");
		});
		interAd.InterstitialAdDidClick = (() => {
			Debug.Log("Interstitial ad clicked.");
		});
		// Initiate a request to load an ad.
		interstitialAd.LoadAd();
	}

	public bool ShowInterstitial () {
		if (isInterstitialLoaded) {
			interstitialAd.Show ();
			// Cleared on show so the same ad is not reported ready again; a new load must be
			// started by the caller.
			isInterstitialLoaded = false;
			return true;
		} else {
			Debug.Log("Ad not loaded. Click load to request an ad.");
			// Requests another ad when asked to show one that is not ready, and returns false so
			// the caller can fall back; with none created yet there is nothing to request.
			if (interstitialAd != null)
				interstitialAd.LoadAd();

			return false;
		}
	}

	public bool IsInterstitialLoaded () {
		return isInterstitialLoaded;
	}

	public void LoadInterstitial () {
		// Requires CreateInterstitial to have run first, since interstitialAd starts out null.
		interstitialAd.LoadAd();
	}

	public void CreateNative () {
		var _nativeAd = new NativeAd(fbNativeId);
		nativeAd = _nativeAd;
		currentTimeSinceLastNativeCreationAttempt = maxTimeToRefreshNativeAd;

		_nativeAd.NativeAdDidLoad = (() =>
		                              {
			Debug.Log("Native ad loaded.");
			isNativeLoaded = true;
		});

		_nativeAd.NativeAdDidFailWithError = ((string error) =>
		                                       {
			Debug.Log("========= Native ad failed to load with error: " + error);
		});

		_nativeAd.NativeAdWillLogImpression = (() =>
		                                        {
		});

		_nativeAd.NativeAdDidClick = (() =>
		                               {
		});
		// Initiate a request to load an ad.
		_nativeAd.LoadAd();
	}

	/// <summary>
	/// True once the native ad has loaded (NativeAdDidLoad, set in CreateNative).
	/// </summary>
	public bool IsNativeLoaded () {
		return isNativeLoaded;
	} 

	public void LoadNative () {
		nativeAd.LoadAd();
	}

	// Dispose of AdView, InterstitialAd and NativeAd when OnDestroy is called.
	void OnDestroy()
	{
		// AdView is tested through its Unity object truth check, while the others use null
		// comparisons.
		if (adView)
		{
			adView.Dispose();
		}
		Debug.Log("AdViewTest was destroyed!");
		
		if (interstitialAd != null)
		{
			interstitialAd.Dispose();
		}
		Debug.Log("InterstitialAdTest was destroyed!");
		
		if (nativeAd != null)
		{
			nativeAd.Dispose();
		}
		Debug.Log("Native ad was destroyed!");
	}
}
