using UnityEngine;
using Heyzap;

/// <summary>
/// Interstitial ads. t counts the seconds the game has run, unscaled, so callers can space ads out.
/// </summary>
public class GBNHZshow : MonoBehaviour {
	private static GBNHZshow _instance;
	public static GBNHZshow Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GBNHZshow>();
			}
			return _instance;
		}
	}

	private static float played;
	public float t { get { return played; } }

	void Update () {
		played += Time.unscaledDeltaTime;
	}

	public void ShowNow () {
		HZInterstitialAd.Show ();
	}
}
