// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): banner, interstitial, native express
// and custom native ads. A load is answered on the next frame (an empty ad unit id fails, any other loads);
// showing a loaded ad prints a line; a destroyed ad answers nothing more.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class AdSize {
		public static readonly AdSize Banner = new AdSize(320, 50);
		internal readonly int width, height;

		public AdSize(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public enum AdPosition { Top, Bottom, Center }

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; internal set; }
	}

	public class CustomNativeEventArgs : EventArgs {
		public CustomNativeTemplateAd nativeAd { get; internal set; }
	}

	static class AdServer {
		// Answers a load on the next frame unless the ad is gone by then.
		internal static void Answer(string adUnitId, Func<bool> gone, Action load, Action<AdFailedToLoadEventArgs> fail) {
			Host.Later(() => {
				if (gone()) {
					return;
				}
				if (string.IsNullOrEmpty(adUnitId)) {
					fail(new AdFailedToLoadEventArgs { Message = "invalid ad unit id" });
				} else {
					load();
				}
			});
		}
	}

	// What banner, interstitial and native express ads share: one load is shown once.
	public abstract class LoadableAd {
		readonly string kind, adUnitId, where;
		bool loaded, destroyed;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		protected LoadableAd(string kind, string adUnitId, string where) {
			this.kind = kind;
			this.adUnitId = adUnitId;
			this.where = where;
		}

		protected bool Loaded {
			get { return loaded; }
		}

		public void LoadAd(AdRequest request) {
			AdServer.Answer(adUnitId, () => destroyed, () => {
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			}, args => OnAdFailedToLoad?.Invoke(this, args));
		}

		public void Show() {
			if (loaded && !destroyed) {
				loaded = false;
				Debug.Log(kind + " shown: " + adUnitId + where);
			}
		}

		public void Destroy() {
			destroyed = true;
			loaded = false;
		}
	}

	public class BannerView : LoadableAd {
		public BannerView(string adUnitId, AdSize size, AdPosition position)
			: base("banner", adUnitId, " (" + size.width + "x" + size.height + ", " + position + ")") {
		}
	}

	public class NativeExpressAdView : LoadableAd {
		public NativeExpressAdView(string adUnitId, AdSize size, AdPosition position)
			: base("native ad", adUnitId, " (" + size.width + "x" + size.height + ", " + position + ")") {
		}
	}

	public class InterstitialAd : LoadableAd {
		public InterstitialAd(string adUnitId) : base("interstitial", adUnitId, "") {
		}

		public bool IsLoaded() {
			return Loaded;
		}
	}

	public class AdLoader {
		readonly string adUnitId, templateId;
		public event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		AdLoader(string adUnitId, string templateId) {
			this.adUnitId = adUnitId;
			this.templateId = templateId;
		}

		public void LoadAd(AdRequest request) {
			AdServer.Answer(adUnitId, () => false, () => OnCustomNativeTemplateAdLoaded?.Invoke(this,
				new CustomNativeEventArgs { nativeAd = new CustomNativeTemplateAd(adUnitId, templateId) }),
				args => OnAdFailedToLoad?.Invoke(this, args));
		}

		public class Builder {
			readonly string adUnitId;
			string templateId;

			public Builder(string adUnitId) {
				this.adUnitId = adUnitId;
			}

			public Builder ForCustomNativeAd(string templateId) {
				this.templateId = templateId;
				return this;
			}

			public AdLoader Build() {
				return new AdLoader(adUnitId, templateId);
			}
		}
	}

	// A loaded custom native ad: its text assets name what they are; its images are blank.
	public class CustomNativeTemplateAd {
		readonly string adUnitId, templateId;

		internal CustomNativeTemplateAd(string adUnitId, string templateId) {
			this.adUnitId = adUnitId;
			this.templateId = templateId;
		}

		public Texture2D GetTexture2D(string assetName) {
			return new Texture2D(1, 1) { name = assetName };
		}

		public string GetText(string assetName) {
			return assetName + " of template " + templateId + " from " + adUnitId;
		}
	}
}
