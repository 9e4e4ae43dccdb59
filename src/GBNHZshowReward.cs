/*
 * Fetches a Heyzap incentivized ad on wake and polls for it on unscaled time, showing it once
 * available or giving up after the load window, then ends the button's loading state and destroys
 * itself. A listener set in Start pauses time and audio while the ad shows and grants the reward
 * when it hides.
 */
using UnityEngine;
using Heyzap;

public class GBNHZshowReward : MonoBehaviour
{
	public GameObject btn;
	public int rewardType; //0=coin 1=skip battle

	/// <summary>
	/// Set when the game was already paused before the ad, so PauseOff restores that pause instead
	/// of resuming play.
	/// </summary>
	private bool isPause = false;
	private bool showOnEnable = true;
	private float loadtime = 3.5f;
	private float updatetime = 10000f;

	private float t;

	void Awake()
	{
		this.loadtime = 3.5f;
		this.updatetime = 10000f;
		ShowReward ();
	}

	void Start () {
		HZIncentivizedAd.AdDisplayListener adListenerShow = delegate (string adState, string adTag)
		{
			if ( adState.Equals("show")){
				PauseOn();
			}
			if (adState.Equals("hide")){
				PauseOff();

				if(rewardType==0){
					FindObjectOfType<MenuManager>().GiveHimSomeMoney(100);
				}

				if(rewardType==1){
					FindObjectOfType<GameController>().GotoMenu(true);
				}
			}
			if ( adState.Equals("click")){
			}
			if (adState.Equals("failed")){
			}
			if (adState.Equals("available")){
			}
			if (adState.Equals("fetch_failed")){
			}
			if (adState.Equals("audio_starting")){
			}
			if (adState.Equals("audio_finished")){
			}

		};

		HZIncentivizedAd.SetDisplayListener(adListenerShow);
	}

	private void PauseOn() {
		if (Time.timeScale == 0f) {
			isPause = true;
		}
		Time.timeScale = 0f;
		AudioListener.volume = 0f;
	}

	private void PauseOff() {
		Time.timeScale = 1f;
		if (isPause) {
			Time.timeScale = 0f;
			isPause = false;
		}
		AudioListener.volume = 1f;
	}

	public void ShowReward() {
		this.t = this.loadtime;
		HZIncentivizedAd.Fetch ();
	}

	void Update() {
		// Unscaled time keeps counting while timeScale is 0. With loadtime 3.5, availability is
		// checked from 1.5 seconds after ShowReward until 3.5 seconds.
		t -= Time.unscaledDeltaTime;
		if (t < 2f) {
			if (t < 0f) {
				//not load loading button
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(this.gameObject);
			}
			if (HZIncentivizedAd.IsAvailable ()) { //show reward
				t = this.updatetime;
				HZIncentivizedAd.Show ();
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy (this.gameObject);
			}
		}
	}

}
