using UnityEngine;

/// <summary>
/// Analytics: hands each event to Flurry.
/// </summary>
public class LANRIDORFlurry : MonoBehaviour {
	private static LANRIDORFlurry _instance;
	public static LANRIDORFlurry Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<LANRIDORFlurry>();
			}
			return _instance;
		}
	}

	public void pSetEventStr (string eventName) {
		Flurry.LogEvent (eventName);
	}
}
