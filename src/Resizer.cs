/*
 * Scales its objects' x positions by the screen aspect over w/h, starting from positions captured
 * once in Awake, so repeated calls, such as pressing U, never compound.
 */
using UnityEngine;

public class Resizer : MonoBehaviour {	
	public GameObject[] btn;
	Vector3[] vbtn;
	public float w=4;   
	public float h=3;
	float cw;	
	float ch;	
	float k=1;
	float ck;

	public void ResizeGUI()	{
				k = w / h;
				cw = Screen.width;
				ch = Screen.height;
				ck = cw / ch;
				for (int i=0; i<btn.Length; i++) {
						// With w:h at 4:3 on a 1920x1080 screen, x is scaled by 1.778 / 1.333,
						// about 1.33.
						btn [i].transform.position = new Vector3 (vbtn [i].x * ck / k, vbtn [i].y, vbtn [i].z);
				}
	}	
  public void Awake(){
		vbtn = new Vector3[btn.Length];
        for (int i = 0; i < btn.Length; i++)
        {
            vbtn[i] = btn[i].transform.position;
        }
		ResizeGUI();
				
	}
	
	public void Update()	{
		
		if(Input.GetKeyDown(KeyCode.U))
			ResizeGUI();			
	}	
	
	
	
}
