/*
 * Story difficulty picker backed by the storylevel preference: SetDiff stores the choice and
 * labels values 1 to 3, while SetStart restores the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class Helper : MonoBehaviour {
	
	public Text helptext;
	public Text leveltext;
	
	public bool isneed;
	
	public Button[] levelbuttons;
	public int level;
	public Sprite selected;
	public Sprite unselected;
	
	public void SetStart(){
		
		level = PlayerPrefs.GetInt("storylevel", 0);
		if (level > 0 ){
			helptext.gameObject.SetActive(true);
			foreach(Button w in levelbuttons){
				w.GetComponent<Image>().sprite = unselected;
			}
			// Levels are 1-based, so level 2 highlights levelbuttons[1]; with no stored level
			// nothing changes.
			levelbuttons[level-1].GetComponent<Image>().sprite = selected;
		}
		
		
	}
	
	public void SetDiff(int i){
		
		PlayerPrefs.SetInt("storylevel", i);
		switch(i){
		case 1:
			leveltext.text = "Easy";
			break;
		case 2:
			leveltext.text = "Medium";
			break;
		case 3:
			leveltext.text = "Hard";
			break;
			
			
		}
	}
	
	void Update () {
	
	}
}
