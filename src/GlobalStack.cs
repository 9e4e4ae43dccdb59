using UnityEngine.UI;
using UnityEngine;
using ControlFreak2;


/// <summary>
/// Static fields last for the whole session across scene loads.
/// </summary>
public static class GlobalStack{
	//dress param 
	public static int selectgloves;
	public static int selectbondage;
	public static int selectkimono;
	public static int selectpants;
	
	//personage param
	public static int selectperson;
	public static int selectenemy;
	public static int selectenemycustom;
	
	//stats param 
	public static int beltlevel;
	public static int currentHPlvl;
	public static int currentDamagelvl;
	public static bool persongender;
	public static bool enemygender;
	
	//enemy stats his lvl
	public static int enemydamage;
	public static int enemyhealth;
	
	//local param
	public static int selectedlocal;
	
	//fights count
	public static int fights;
	
	//save and load
	public static void Saver(){
		// Only the selected fighter goes into PlayerPrefs; every other field here resets when the
		// game restarts.
		PlayerPrefs.SetInt("selectperson", selectperson);
	}
	
	public static void Loader(){
		selectperson	= PlayerPrefs.GetInt("selectperson"); 
	}
	}
