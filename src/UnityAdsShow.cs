using UnityEngine;
using UnityEngine.Experimental.Advertisements;
#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif


public class UnityAdsShow : MonoBehaviour {

	public UnityAdsHelper Helper;








	public void ShowAds(){;
		Helper.ShowAd ();
		MyGameData.control.adtype = 1;
	}
	public void ShowAds2(){;
		Helper.ShowAd ();
		MyGameData.control.adtype = 2;
	}
	public void ShowAds3(){;
		Helper.ShowAd ();
		MyGameData.control.adtype = 3;
	}	
	public void ShowAds4(){;
		Helper.ShowAd ();
		MyGameData.control.adtype = 4;
	}
	public void ShowAds5(){;
		Helper.ShowAd ();
		MyGameData.control.adtype = 5;
	}
	public void Purchase1(){;}	
		
}
