/*
 * Drives the result screen of a UFE fight. OnEnable reads mode, money and story stage from the
 * scene's Selector, hides the input rig, records the current win ratio and calls scoreadd. Once
 * either fighter has no life left, scoreadd sets the result and reward and starts a two-second
 * coroutine, after which Update eases the clan-war slider to the new ratio. Replay, GotoMenu and
 * revive persist money and progress before loading a scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ControlFreak2;

public class GameController : MonoBehaviour {
	
	public Text scoretext;
	public GameObject canvasInput;

	private float scorevalue;
	public Slider clanwarSlider;
	public Text winText;
	public Text battlecount;

	public Image winnerClan; 
	public Sprite enemyImage; 
	public Sprite playerImage; 

	public Button Rewardlose;


	public GameObject slide;
	
	public int scoreinmag;
	public Text score;

	private bool startchangeslider = false;
	private float timer=0;
	private float oldvalueWar;
	private float newvalueWar;
    private int lvlenemy;
	
	
	public int isStory;
	public int boost;
	public int maxstory;
	
	public GameObject Story;
	public GameObject blas;
	public GameObject nonStory;

	public void start(){


	}


	// Обновление на каждый кадр создаст плавный переход
	public void Update(){
		if (startchangeslider) {
			
			// Moves the slider one unit per second of frame time toward the new win rate, without
			// passing it, and stops once within 0.001.
			if (Mathf.Abs(clanwarSlider.value - newvalueWar) >= 0.001f){
				if (clanwarSlider.value - newvalueWar > 0){
					clanwarSlider.value -= Mathf.Min(Time.deltaTime, clanwarSlider.value - newvalueWar);
				} else {
					clanwarSlider.value += Mathf.Min(Time.deltaTime, newvalueWar - clanwarSlider.value);
				}
			} else {
				startchangeslider = false;
			}
		}
	}
  
	/// <summary>
	/// Undoes what OnEnable did to the input rig by reactivating it and its canvas, unpauses the
	/// match and reports a resume event.
	/// </summary>
	public void ResumeGame(){
		canvasInput.SetActive (true);
		UFE.PauseGame (false);
		canvasInput.GetComponentInChildren<Canvas>().enabled = true;
		LANRIDORFlurry.Instance.pSetEventStr ("Resume game");
	}
	
	public void Replay(){
		
		//saver
		GlobalStack.Saver();
		
		// Adds this fight's reward to stored money and persists the incremented fight count before
		// reloading the same scene.
		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + (int)scorevalue);
		GlobalStack.fights++;
		PlayerPrefs.SetInt("fightcount", GlobalStack.fights);
		UFE.EndGame ();
		SceneManager.LoadScene(SceneManager.GetActiveScene ().buildIndex); 
	}


	IEnumerator goTimer()	{
		yield return new WaitForSeconds (2);
		startchangeslider = true;
	}
	
    public void scoreadd()	{

		if(UFE.GetPlayer1().currentLifePoints <= 0 || UFE.GetPlayer2().currentLifePoints <= 0){
            battlecount.text = "Battle: " + GlobalStack.fights;
            GBNHZshow.Instance.ShowNow();
			lvlenemy = GlobalStack.enemydamage + GlobalStack.enemyhealth;
            clanwarSlider.value = oldvalueWar;

			
			if(UFE.GetPlayer1().currentLifePoints < UFE.GetPlayer2().currentLifePoints){
				scorevalue = 100 + 10*lvlenemy;
				// A loss pays a quarter, rounded down to tens: enemy level 3 gives 130, then 32.5,
				// then 30.
				scorevalue *= 0.25f;
				scorevalue = scorevalue - (scorevalue %10);
				winText.text = "You Lose";
				winnerClan.sprite = enemyImage; 
				Rewardlose.gameObject.SetActive(true);
				
            } else {
				winText.text = "You Win";
				// A win pays the full 100 plus 10 per enemy level and bumps the stored win count
				// before the new ratio is read below.
				PlayerPrefs.SetInt("WinCount", PlayerPrefs.GetInt("WinCount", 0) + 1);
				scorevalue = 100 + 10*lvlenemy;
				scorevalue = scorevalue - (scorevalue %10);
				winnerClan.sprite = playerImage;
				Rewardlose.gameObject.SetActive(false);
				Story.GetComponentInChildren<Text>().text = "Go back to story";
				Story.GetComponentInChildren<Button>().GetComponentInChildren<RectTransform>().transform.position = blas.transform.position;
			}

			// Win ratio over GlobalStack.fights; with zero fights this float division gives NaN or
			// infinity instead of throwing.
			newvalueWar = ((float)PlayerPrefs.GetInt("WinCount", 0) / GlobalStack.fights); 
			StartCoroutine(goTimer());
			scoretext.text = ""+(int)scorevalue;
		}
	}
	
	
	
	public void GotoMenu(){

        // Relies on scoreadd having written the result text. A story win advances stageinstory
        // only while boost is below maxstory, a loss resets it to 0, and a non-story win leaves it
        // as is.
        if (winText.text == "You Win")
        {
            if (boost < maxstory && isStory == 1)
            {
                PlayerPrefs.SetInt("stageinstory", boost + 1); 
            }
        } else {
			PlayerPrefs.SetInt("stageinstory", 0);
		}
		
		//saver
		GlobalStack.Saver();
		
		//end fight
		UFE.EndGame ();
		
		//scoresave
		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + (int)scorevalue); 
		
		//return to menu
		Application.LoadLevel(0);
		
	}
	
	public void revive(){
		
		// Costs 250 from the cached balance, so 400 leaves 150, which overwrites stored money
		// before GotoMenu(true) adds this fight's reward and keeps the current story stage; below
		// 250 nothing happens.
		if (scoreinmag >= 250) {
						scoreinmag = (scoreinmag - 250);
						score.text = "" + scoreinmag;

						//scoresave
						PlayerPrefs.SetInt ("money", scoreinmag); 
						GotoMenu (true);
				};
	}
	
	
	public void GotoMenu(bool reward){
		//boost save 
		PlayerPrefs.SetInt("stageinstory", boost);
		
		//saver
		GlobalStack.Saver();
		
		//end fight
		UFE.EndGame ();
		
		//scoresave
		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + (int)scorevalue); 
		
		//return to menu
		Application.LoadLevel(0);
		
	}
	
	void OnApplicationQuit(){
		GlobalStack.Saver();
	}
	
	public void OnEnable()	{
		isStory = FindObjectOfType<Selector>().isStory;
		PlayerPrefs.SetInt ("storymod", isStory);
		//money
		scoreinmag = FindObjectOfType<Selector>().money;

		score.text = "" + (((int)scorevalue)+scoreinmag);
		
		//mods
		if(isStory == 1){
			Story.SetActive(true);
			slide.SetActive(false);
		} else {
			nonStory.SetActive(true);
			slide.SetActive(true);
		}
		
		//boosts
		boost = FindObjectOfType<Selector>().boost;
		maxstory = FindObjectOfType<Selector>().maxstory;
		
		
		//war calc
		oldvalueWar = ((float)PlayerPrefs.GetInt("WinCount", 0) / GlobalStack.fights);
		
		//input
		canvasInput = FindObjectOfType<InputRig>().gameObject;
		canvasInput.GetComponentInChildren<Canvas>().enabled = false;
		canvasInput.SetActive (false);
		
		//score calc
		scoreadd ();

	}
	
	

}
