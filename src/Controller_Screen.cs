using UnityEngine;

public class Controller_Screen : MonoBehaviour {
	private bool i;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Z toggles between paused and normal time; i starts false, so the first press pauses.
		if(Input.GetKeyDown(KeyCode.Z)){
			if(i)
			{
				Time.timeScale =1;
			}
			else
			{
				Time.timeScale = 0;
			}
			i = !i;
		}
	}
}
