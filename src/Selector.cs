using UnityEngine;

/// <summary>
/// Fight scene: reads what the menu saved for this fight.
/// </summary>
public class Selector : MonoBehaviour {
	public int isStory;
	public int money;
	public int boost;
	public int maxstory;

	void Awake () {
		isStory = PlayerPrefs.GetInt("storymod");
		money = PlayerPrefs.GetInt("money");
		boost = PlayerPrefs.GetInt("stageinstory");
		maxstory = PlayerPrefs.GetInt("maxstageinstory");
		// The enemy levels saved by MenuManager._Fight, read by GameController.scoreadd.
		GlobalStack.enemyhealth = PlayerPrefs.GetInt("hp_enemy");
		GlobalStack.enemydamage = PlayerPrefs.GetInt("damagemultiplier_enemy");
	}
}
