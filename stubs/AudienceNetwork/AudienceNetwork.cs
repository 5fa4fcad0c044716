// Stand-in for Facebook's Audience Network Unity SDK: banner (AdView), interstitial and native ads. A load is
// answered on the next frame through the DidLoad delegate (an empty placement id fails through
// DidFailWithError); showing a loaded ad prints a line and logs its impression; a disposed ad answers no more.
using System;
using UnityEngine;

namespace AudienceNetwork {
	public enum AdSize { BANNER_HEIGHT_50 }

	static class AdNetwork {
		// Answers a load on the next frame if the ad is still live then.
		internal static void Answer(string placementId, Func<bool> live, Action didLoad, Action<string> didFail) {
			Host.Later(() => {
				if (!live()) {
					return;
				}
				if (string.IsNullOrEmpty(placementId)) {
					didFail("invalid placement id");
				} else {
					didLoad();
				}
			});
		}
	}

	public class AdView {
		readonly string placementId;
		readonly AdSize size;
		GameObject owner;	// the ad answers while this object lives
		bool loaded, disposed;
		public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
		public Action<string> AdViewDidFailWithError;

		public AdView(string placementId, AdSize size) {
			this.placementId = placementId;
			this.size = size;
		}

		public void Register(GameObject gameObject) {
			owner = gameObject;
		}

		public void LoadAd() {
			AdNetwork.Answer(placementId, () => !disposed && owner, () => {
				loaded = true;
				AdViewDidLoad?.Invoke();
			}, error => AdViewDidFailWithError?.Invoke(error));
		}

		public void Show(double y) {
			if (loaded && !disposed) {
				Debug.Log("audience network banner shown: " + placementId + " (" + size + ", y " + y + ")");
				AdViewWillLogImpression?.Invoke();
			}
		}

		public void Dispose() {
			disposed = true;
		}

		public static implicit operator bool(AdView adView) {
			return adView is not null && !adView.disposed;
		}
	}

	public class InterstitialAd {
		readonly string placementId;
		GameObject owner;	// the ad answers while this object lives
		bool loaded, disposed;
		public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
		public Action<string> InterstitialAdDidFailWithError;

		public InterstitialAd(string placementId) {
			this.placementId = placementId;
		}

		public void Register(GameObject gameObject) {
			owner = gameObject;
		}

		public void LoadAd() {
			AdNetwork.Answer(placementId, () => !disposed && owner, () => {
				loaded = true;
				InterstitialAdDidLoad?.Invoke();
			}, error => InterstitialAdDidFailWithError?.Invoke(error));
		}

		// Shows a loaded ad once; false when none is loaded.
		public bool Show() {
			if (!loaded || disposed) {
				return false;
			}
			loaded = false;
			Debug.Log("audience network interstitial shown: " + placementId);
			InterstitialAdWillLogImpression?.Invoke();
			return true;
		}

		public void Dispose() {
			disposed = true;
		}
	}

	public class NativeAd {
		readonly string placementId;
		bool disposed;
		public Action NativeAdDidLoad, NativeAdWillLogImpression, NativeAdDidClick;
		public Action<string> NativeAdDidFailWithError;

		public NativeAd(string placementId) {
			this.placementId = placementId;
		}

		public void LoadAd() {
			AdNetwork.Answer(placementId, () => !disposed, () => NativeAdDidLoad?.Invoke(),
				error => NativeAdDidFailWithError?.Invoke(error));
		}

		public void Dispose() {
			disposed = true;
		}
	}
}
