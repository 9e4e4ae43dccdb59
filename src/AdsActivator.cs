/*
 * Switches on every assigned ad object at Awake, skipping empty slots.
 */
using UnityEngine;

public class AdsActivator : MonoBehaviour {
	public GameObject[] ads;	
	
	void Awake()
	{
				for (int i=0; i<ads.Length; i++) {
						if (ads [i] != null) {
								ads [i].SetActive (true);
						}
				}
	}
}
