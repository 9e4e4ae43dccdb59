/*
 * Keeps its own object across scene loads; Reload destroys every other object carrying a
 * Transform, then reloads the current level.
 */
using UnityEngine;

public class RELOAD : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
	}
	
	public void Reload () 
	{
		
		Transform[] array = FindObjectsOfType<Transform>();
		for (int i = 0; i < array.Length; i++)
			{
				if (array[i].gameObject != gameObject)
				{
				  try
				  {          
					Destroy(array[i].gameObject);
					Debug.Log("deleat" +array[i].gameObject.name);
				  }
					catch
					{
					Debug.Log("already deleat" +array[i].gameObject.name);
					}
				}
			}				
		Application.LoadLevel(Application.loadedLevel);
		
	}
}
