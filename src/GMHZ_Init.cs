using UnityEngine;

public class GMHZ_Init : MonoBehaviour {

	public bool test_ads = false;
	
	// Use this for initialization
	void Awake () {
		Heyzap.HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", 0x0001);
		if (test_ads) Heyzap.HeyzapAds.ShowMediationTestSuite();

		// Prefetch interstitial ad
		Heyzap.HZInterstitialAd.Fetch();
	}
}
