using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewarded-ad button; GBNHZshowReward ends its loading once the ad was shown or could not load.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour {
	public void EndLoading () {
		GetComponent<Button>().interactable = true;
	}
}
