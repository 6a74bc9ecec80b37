/*
 * Shows interstitial ads once on first enable and/or each time a repeating timer runs out, and
 * pauses time and audio while an ad is on screen. The listener set in Awake pauses on "show", and
 * on "hide" it resumes and fetches the next ad.
 */
using UnityEngine;

public class GMHZ_Show : MonoBehaviour {

	public static GMHZ_Show Instance;
	public bool show_on_first_run;
	public bool show_on_timer;
	public float timer = 4 * 60;
	private float timer_val;
	/// <summary>
	/// Static, so the first-run ad is shown only once per run even if the object is enabled again.
	/// </summary>
	private static bool first_time_shown = false;
	bool isPause;

	// Use this for initialization
	void Awake () {
		Instance = this;
	
		// Display ad listener
		Heyzap.HZInterstitialAd.AdDisplayListener adDisplayListener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show")) 
			{
				PauseOn();
			}
			if (adState.Equals("hide")) 
			{
				PauseOff();
				Heyzap.HZInterstitialAd.Fetch();
			}
			if (adState.Equals("click")) 
			{
			}
			if (adState.Equals("failed")) 
			{
			}
			if (adState.Equals("available")) 
			{
			}
			if (adState.Equals("fetch_failed")) 
			{
			}
			if (adState.Equals("audio_starting")) 
			{
			}
			if (adState.Equals("audio_finished")) 
			{
			}
		};
		Heyzap.HZInterstitialAd.SetDisplayListener (adDisplayListener);

		timer_val = timer;
	}

	void OnEnable(){
		if (show_on_first_run && !first_time_shown) {
			ShowNow();		
			first_time_shown = true;
		}
		Heyzap.HZInterstitialAd.Fetch ();
	}

	void PauseOn(){
		// Records whether the game was already paused so that PauseOff keeps it paused.
		if (Time.timeScale == 0) isPause = true;
		Time.timeScale = 0;
		AudioListener.volume = 0;
	}

	void PauseOff(){
		Time.timeScale = 1;
		if (isPause) {
			Time.timeScale = 0;
			isPause = false;
			}
		AudioListener.volume = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (!show_on_timer) return;
		timer_val -= Time.deltaTime;
		if (timer_val <= 0) {
						ShowNow ();
				}
	}

	public void ShowNow(){
		// The timer is reset even when no ad is available, so the next try waits a full interval.
		if (show_on_timer) timer_val = timer;
		if (Heyzap.HZInterstitialAd.IsAvailable()) Heyzap.HZInterstitialAd.Show ();
	}
}
