using UnityEngine;

public class Controller_Screen : MonoBehaviour {
	private bool paused;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Z toggles between paused and normal time; paused starts false, so the first press pauses.
		if(Input.GetKeyDown(KeyCode.Z)){
			if(paused)
			{
				Time.timeScale =1;
			}
			else
			{
				Time.timeScale = 0;
			}
			paused = !paused;
		}
	}
}
