/*
 * Opens a fixed YouTube channel page when its public method is called.
 */
using UnityEngine;

public class ButtonYouTube : MonoBehaviour {

	public void OpenUrlYouTube () {
		Application.OpenURL("https://www.youtube.com/channel/example-channel?sub_confirmation=1");
	}
}
