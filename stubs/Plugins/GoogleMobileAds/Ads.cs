// Stand-in for the Google Mobile Ads plug-in (banner ads): no ad network here, banners are log lines.
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { TopLeft }

	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView {
		string adUnitId;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { Debug.Log("Banner ad loaded: " + adUnitId); }
		public void Destroy() { Debug.Log("Banner ad destroyed: " + adUnitId); }
	}
}
