/*
 * Runs a Unity menu scene where the player picks a ninja, buys ninjas, locations, belts, stat
 * upgrades and costume materials, follows story stages, rolls an enemy, and starts a fight. Saved
 * progress lives in PlayerPrefs keys such as "money", "openninja"+id, "stats_ninja_hp_"+id and
 * "beltlevel"+id, and the selections for the fight scene are copied into static fields of
 * GlobalStack. Start reads the saved state and builds every panel. Button handlers then change a
 * selection counter and call SetNinjaSelectionInterface or SetLocationSelectionInterface to
 * redraw. SetNinjaSelectionInterface must run before any costume Change method, because it creates
 * the myCustom arrays those methods read.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Cache behind the Instance getter. It is filled on the first read.
    /// </summary>
    private static MenuManager _instance;
    [Header("Материалы")]
    public Material[] materialsM;
    public Material[] materialsW;
    /// <summary>
    /// Indexed by the absolute ninja id in _ChangeNinjaByNum, not by the position on the page.
    /// </summary>
    public Image[] buttonSelectMimja;
    [Header("Персонажи")]
    public bool[] genderPlayer;
    public bool[] genderEnemy;
    /// <summary>
    /// Indexed by SelectedNinja. The kimono renderer also carries the pants material in slot 3.
    /// </summary>
    public Renderer[] personsMeshKimono;
    public Renderer[] personsMeshBondage;
    public Renderer[] personsMeshGloves;
    public Renderer[] personsMeshPants;
    public Renderer[] enemyMeshKimono;
    public Renderer[] enemyMeshBondage;
    public Renderer[] enemyMeshGloves;
    public Renderer[] enemyMeshPants;
    public Renderer[] enemyMeshBelt;
    /// <summary>
    /// One display name per ninja id, used for both the player and the enemy.
    /// </summary>
    public string[] names;
    /// <summary>
    /// Price of each ninja by id. Its length of 9 also sets how many ninjas GenerateShop seeds (ids
    /// 1 to 8). Ids 0 and 1 cost 0 and are unlocked in Start anyway.
    /// </summary>
    private int[] NinjaCosts = { 0, 0, 200, 230, 270, 300, 250, 450, 550};
    /// <summary>
    /// Price by location index. Location 0 is unlocked in Start.
    /// </summary>
    private int[] LocationCosts = { 0, 1000, 1300, 1700, 2300, 3000 };
    /// <summary>
    /// Price to raise a stat from level n to n+1, indexed by the current level; for example level 3
    /// costs 140 to reach 4. Ten entries, so a level read here must be 0 to 9.
    /// </summary>
    private int[] UpgradeCosts = { 70, 90, 110, 140, 190, 240, 320, 430, 470, 550 };
    /// <summary>
    /// Price of the next belt, indexed by the current belt level; level 0 costs 120. maxbeltlvl
    /// must not exceed its 8 entries.
    /// </summary>
    private int[] BeltCosts = { 120, 120, 200, 300, 420, 560, 720, 900 };
    [Header("Стоимость и зависимости")]
    public int[] costGloves;
    public int[] costBondage;
    public int[] costKimono;
    public int[] costPants;
    /// <summary>
    /// Reloaded from "beltlevel"+SelectedNinja by each buy method, so its Inspector value is
    /// overwritten.
    /// </summary>
    public int beltlvl;
    public int maxbeltlvl;
    /// <summary>
    /// Per-ninja caps for damage and HP levels. A bar fills 0.125 per level, so a cap of 8 draws
    /// the gray bar full.
    /// </summary>
    public int[] maxdamage;
    public int[] maxstamina;
    [Header("Счетчики для магазина")]
    private int SelectedNinja;
    /// <summary>
    /// selectedX is the material being previewed and selectX the one committed by the Select
    /// methods; SetSelected steps each preview back to its committed value.
    /// </summary>
    private int selectedBondage;
    private int selectedGloves;
    private int selectedKimono;
    private int selectedPants;
    private int selectBondage;
    private int selectGloves;
    private int selectKimono;
    private int selectPants;
    private int SelectedLocation;
    /// <summary>
    /// 1 while in story mode, 0 otherwise; mirrored to the "storymod" key.
    /// </summary>
    public int IsStory;
    /// <summary>
    /// Number of stages already cleared. It drives the story button states and the scroll offset in
    /// Update.
    /// </summary>
    public int StageInStory;
    public int MaxStageInStory;
    /// <summary>
    /// Page of the ninja shop list. _ChangeNinjaByNum treats each page as six ninjas.
    /// </summary>
    public int Listselectinmag;
    public int maxListselectinmag;
    /// <summary>
    /// 1 marks a material index the current ninja owns. Rebuilt from PlayerPrefs on every
    /// SetNinjaSelectionInterface call.
    /// </summary>
    private int[] myCustomKimono;
    private int[] myCustomBondage;
    private int[] myCustomGloves;
    private int[] myCustomPants;
    public int animcountneed;
    private int animcountcurrent;
    private int adscount;
    [Header("Кнопки для покупки кастомизации")]
    public GameObject[] btnBuyCustoms;
    public GameObject[] btnSelectCustoms;
    public GameObject[] btnSelectedCustoms;
    public Text[] textCosts;
    public Sprite[] beltSprite;
    public Image beltImage;
    [Header("Экраны")]
    public GameObject Panel_LocationSelect;
    public GameObject Panel_Storymode;
    public GameObject Panel_LeagueSelect;
    public GameObject Panel_NinjaSelect;
    public GameObject Panel_Welcome;
    public GameObject content;
    private GameObject NextPanel;
    /// <summary>
    /// Shows WinCount divided by fightcount, set in Start.
    /// </summary>
    public Slider clanWarSlider;
    public float winRate;
    public Text Text_Money;
    public Button fight;
    //Экран выбора ниндзя
    public GameObject[] Model_Ninja;
    public GameObject BTN_NextNinja;
    public GameObject BTN_PreviousNinja;
    public GameObject BTN_BuyNinja;
    public GameObject BTN_SelectNinja;
    public Text Text_NinjaCost;
    public Text beltlvlText;
    public Text beltCostText;
    public Image Bar_Boom;
    public Image Bar_Boom_Gray;
    public Image Bar_HP;
    public Image Bar_Hp_Gray;
    public Image Bar_Boom2;
    public Image Bar_Boom_Gray2;
    public Image Bar_HP2;
    public Image Bar_Hp_Gray2;
    public GameObject BTN_BuyBoom;
    public GameObject BTN_BuyHP;
    public GameObject BTN_BuyBoom2;
    public GameObject BTN_BuyHP2;
    public GameObject BTN_BYBELT;
    public Text Text_BuyBoomCost;
    public Text Text_BuyHPCost;
    public Text Text_BuyBoomCost2;
    public Text Text_BuyHPCost2;
    //Экран выбора локации
    public GameObject[] Model_Location;
    public GameObject[] LocationName;
    public GameObject BTN_NextLocation;
    public GameObject BTN_PreviousLocation;
    public GameObject BTN_BuyLocation;
    public GameObject BTN_SelectLocation;
    public Text Text_LocationCost;
    //Экран перед поединком (выбор сложности)
    public GameObject BTN_StrongerEnemy;
    public GameObject BTN_WeakerEnemy;
    public Text Text_EnemyLevel;
    /// <summary>
    /// Written to both "hp_enemy" and "damagemultiplier_enemy" by _Fight.
    /// </summary>
    int enemyninja_level;
    int enemyninja_model;
    public GameObject[] FightScreen_MyNinjas;
    public GameObject[] FightScreen_EnemyNinjas;
    public GameObject[] StoryButtons;
    public int gameLevelCurrent;
    public int gameLevelMax;
    public Text CharacterName;
    public Text CharacterName1;
    public Text EnemyName;
    public Text EnemyFamily;
    /// <summary>
    /// GBNHZshow.Instance.t at the last throttled ShowNow call; starts at 0.
    /// </summary>
    float lastAdTime;
    /// <summary>
    /// Lazily looks up the scene's MenuManager on first access and returns the cached one
    /// afterwards.
    /// </summary>
    public static MenuManager Instance
    {
        get
        {
            if (MenuManager._instance == null)
            {
                MenuManager._instance = FindObjectOfType<MenuManager>();
            }
            return MenuManager._instance;
        }
    }
    /// <summary>
    /// The flag is inverted: passing false turns story mode on (1) and passing true turns it off
    /// (0), in both the field and the saved key.
    /// </summary>
    public void Backfromstory(bool story_on)
    {
        if (story_on == false)
        {
            PlayerPrefs.SetInt("storymod", 1);
            IsStory = 1;
        }
        else
        {
            PlayerPrefs.SetInt("storymod", 0);
            IsStory = 0;
        }
    }
      void Update()
    {
        // Scrolls the story list in proportion to progress; for example stage 4 of 8 gives y =
        // -400. The float cast keeps 4/8 from becoming integer 0.
        Vector3 vector = Vector3.down*((float) StageInStory/MaxStageInStory)*800;
        content.GetComponent<RectTransform>().localPosition = new Vector3(content.GetComponent<RectTransform>().localPosition.x, vector.y, content.GetComponent<RectTransform>().localPosition.z);
        // Runs every frame and overrides the choices of SetNinjaSelectionInterface. Buy buttons
        // show only while the stat is below this ninja's cap and the ninja is unlocked.
        if (PlayerPrefs.GetInt("stats_ninja_hp_" + SelectedNinja) < maxstamina[SelectedNinja] && PlayerPrefs.GetInt("openninja" + SelectedNinja) != 0)
        {
            BTN_BuyHP.SetActive(true);
            BTN_BuyHP2.SetActive(true);
        }
        else
        {
            BTN_BuyHP.SetActive(false); ;
            BTN_BuyHP2.SetActive(false);
        }
        if (PlayerPrefs.GetInt("stats_ninja_damagemultiplier_" + SelectedNinja) < maxdamage[SelectedNinja] && PlayerPrefs.GetInt("openninja" + SelectedNinja) != 0)
        {
            BTN_BuyBoom.SetActive(true);
            BTN_BuyBoom2.SetActive(true);
        }
        else
        {
            BTN_BuyBoom.SetActive(false);
            BTN_BuyBoom2.SetActive(false);
        }
    }
    /// <summary>
    /// Sets the stage count to 8, replacing the value Start computed. It hides every button, then
    /// re-shows cleared stages as non-interactable and, if stages remain, the current and later
    /// ones. With stage 3: buttons 0–2 are shown disabled and 3–7 are shown. StoryButtons needs at
    /// least 8 entries.
    /// </summary>
    public void UpdateStoryinfo()
    {
        MaxStageInStory = 8;
        foreach (GameObject btn in StoryButtons)
        {
            // Reset the tint every refresh so no colour from an earlier pass survives.
            btn.GetComponent<Image>().color = Color.white;
            btn.gameObject.SetActive(false);
        }
        int storyLevel = PlayerPrefs.GetInt("storylevel");
        StageInStory = PlayerPrefs.GetInt("stageinstory", 0);
        for (int i = 0; i< StageInStory; i++)
        {
            StoryButtons[i].gameObject.SetActive(true);
            StoryButtons[i].GetComponent<Button>().interactable = false; 
        }
        // The fight button stays hidden once every stage is cleared.
        fight.gameObject.SetActive(false);
        if (StageInStory < MaxStageInStory)
        {
            fight.gameObject.SetActive(true);
            for (int i = StageInStory+1; i< MaxStageInStory; i++)
            {
                StoryButtons[i].gameObject.SetActive(true);
            }
            StoryButtons[StageInStory].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Order matters. GlobalStack.Loader runs first, and SetNinjaSelectionInterface runs before the
    /// story branch calls _SelectNinja, so the stat and costume data exist when they are used.
    /// </summary>
    void Start()
    {
        adscount = PlayerPrefs.GetInt("adscount", 0);
        GlobalStack.Loader();
        // Saved under "maxstageinstory"; UpdateStoryinfo later replaces the field with 8 whenever
        // it is called.
        MaxStageInStory = StoryButtons.Length-3+PlayerPrefs.GetInt("storylevel");
        PlayerPrefs.SetInt("maxstageinstory", MaxStageInStory);
        // Ninjas 0 and 1 are unlocked on every launch.
        PlayerPrefs.SetInt("openninja" + 0, 1);
        PlayerPrefs.SetInt("openninja" + 1, 1);
        SelectedNinja = PlayerPrefs.GetInt("ninja_player", 0);
        SetNinjaSelectionInterface();
        GlobalStack.fights = PlayerPrefs.GetInt("fightcount");
        // winRate is a float, so the division below is fractional; 6 wins in 10 fights gives 0.6.
        winRate = PlayerPrefs.GetInt("WinCount",0);
        if (GlobalStack.fights > 0)
        {
            clanWarSlider.value = winRate / GlobalStack.fights;
        }
        else
        {
            // With no fights recorded, the slider sits at the middle.
            clanWarSlider.value = 0.5f;
        }
        if (!PlayerPrefs.HasKey("CharName" + SelectedNinja))
        {
            CharacterName1.text = NinjaName(false, SelectedNinja);
            CharacterName.text = CharacterName1.text;
        }
        else
        {
            CharacterName.text = PlayerPrefs.GetString("CharName" + SelectedNinja);
            CharacterName1.text = PlayerPrefs.GetString("CharName" + SelectedNinja);
        }
        // A saved story flag reopens the story panel directly in place of the welcome and ninja
        // panels.
        if (PlayerPrefs.GetInt("storymod") == 1)
        {
            IsStory = 1;
            UpdateStoryinfo();
            _SelectNinja();
            Panel_LocationSelect.SetActive(false);
            Panel_Storymode.SetActive(true);
            Panel_Welcome.SetActive(false);
            Panel_NinjaSelect.SetActive(false);
        }
        PlayerPrefs.SetInt("openlocation" + 0, 1);
        SelectedLocation = PlayerPrefs.GetInt("location", 0);
        SetLocationSelectionInterface(); 
        if (PlayerPrefs.GetInt("TT") == 0)
        {
            PlayerPrefs.SetInt("TT", 1);
            PlayerPrefs.Save();
        }
        // The "GenerateShop" flag limits stat seeding to the first run, so later upgrades are not
        // reset.
        if (PlayerPrefs.GetInt("GenerateShop") == 0)
        {
            GenerateShop();
            PlayerPrefs.SetInt("GenerateShop", 1);
        }
        SetFightScreen();
        money_Update();
        // SetCurrentGetEnded at the end of Start replaces this value.
        enemyninja_level = PlayerPrefs.GetInt("ninja_enemy");
        // The flag is cleared after use, so skipping the welcome panel happens once for each time
        // the key is set to 1.
        if (PlayerPrefs.GetInt("NotFirstRun") == 1) {
            Panel_Welcome.SetActive(false);
            Panel_NinjaSelect.SetActive(true);
            PlayerPrefs.SetInt("NotFirstRun", 0);
        }
        NextPanel = Panel_LocationSelect;
        gameLevelCurrent = PlayerPrefs.GetInt("GameLvlCurrent",0);
        SetCurrentGetEnded();
    }
    /// <summary>
    /// For ninjas 1 to 8, sets the starting HP and damage to half the cap with integer division
    /// (cap 7 gives 3). It then derives a belt level: it counts the leading maxdamage entries the
    /// damage exceeds, and continues from that index counting maxstamina entries the HP exceeds.
    /// Example: damage 3 against maxdamage {2,5,…} counts 1, then HP is compared from
    /// maxstamina[1]. Ninja 0 is not seeded.
    /// </summary>
    public void GenerateShop()
    {
        for (int i = 1; i < NinjaCosts.Length; i++)
        {
            int hp = (maxstamina[i]/2);
            int damage = (maxdamage[i] / 2) ;
            PlayerPrefs.SetInt("stats_ninja_hp_" + i, hp);
            PlayerPrefs.SetInt("stats_ninja_damagemultiplier_" + i, damage);
            int manstatus = 0;
            for (int d = 0; d < maxdamage.Length; d++)
            {
                if (damage > maxdamage[d])
                {
                    manstatus++;
                }
                else
                {
                    break;
                }
            }
            for (int d = manstatus; d < maxdamage.Length; d++)
            {
                if (hp > maxstamina[d])
                {
                    manstatus++;
                }
                else
                {
                    break;
                }
            }
            PlayerPrefs.SetInt("beltlevel" + i, manstatus);
        }
    }

    /// <summary>
    /// Fires the current stage button's onClick as if it were pressed; does nothing once all stages
    /// are cleared.
    /// </summary>
    public void click()
    {
        if (StageInStory < MaxStageInStory)
        {
            StoryButtons[StageInStory].GetComponent<Button>().onClick.Invoke();
        }
    }
    /// <summary>
    /// Resets story progress to stage 0 and redraws the buttons.
    /// </summary>
    public void click2()
    {
        PlayerPrefs.SetInt("stageinstory",0);
        UpdateStoryinfo();
    }
    /// <summary>
    /// Returns the fixed entry in names for the id; the enemy flag is ignored.
    /// </summary>
    private string NinjaName(bool enemy, int id)
    {
        return names[id];
    }


    /// <summary>
    /// Redraws the ninja panel from PlayerPrefs. It shows only the chosen model, shows Buy with the
    /// price or Select depending on the unlock key, and fills the bars at 0.125 per level. At level
    /// 8 or above the cost shows "-"; below that the cost is UpgradeCosts[level]. It also publishes
    /// the HP, damage and belt levels to GlobalStack.
    /// </summary>
    public void SetNinjaSelectionInterface( )
    {
        for (int i = 0; i < Model_Ninja.Length; i++)
        {
            if (i == SelectedNinja)
            {
                Model_Ninja[i].SetActive(true);
            }
            else
            {
                Model_Ninja[i].SetActive(false);
            }
        }
       
        //Если ниндзя не разблокирован - ставится Cost, в противном случае (if) - выбор ниндзя
        if (PlayerPrefs.GetInt("openninja" + SelectedNinja) == 0)
        {
            BTN_BuyNinja.SetActive(true);
            Text_NinjaCost.text = NinjaCosts[SelectedNinja].ToString();
            BTN_SelectNinja.SetActive(false);
        }
        else
        {
            BTN_BuyNinja.SetActive(false);
            BTN_SelectNinja.SetActive(true);
        }

        int hp = PlayerPrefs.GetInt("stats_ninja_hp_" + SelectedNinja);
        Bar_HP.fillAmount = hp * 0.125f;
        Bar_HP2.fillAmount = hp * 0.125f;
        Bar_Hp_Gray.fillAmount = maxstamina[SelectedNinja] * 0.125f;
        if (hp >= 8)
        {
            BTN_BuyHP.SetActive(false);
            BTN_BuyHP2.SetActive(false);
            Text_BuyHPCost.text = "-";
            Text_BuyHPCost2.text = "-";
        }
        else
        {
            if (PlayerPrefs.GetInt("openninja" + SelectedNinja) == 1)
            {
                BTN_BuyHP.SetActive(true);
                BTN_BuyHP2.SetActive(true);
            }
            else
            {
                BTN_BuyHP.SetActive(false);
                BTN_BuyHP2.SetActive(false);
            }
            Text_BuyHPCost.text = UpgradeCosts[hp].ToString();
            Text_BuyHPCost2.text = UpgradeCosts[hp].ToString();
        }
        GlobalStack.currentHPlvl = hp;
        GlobalStack.beltlevel = PlayerPrefs.GetInt("beltlevel" + SelectedNinja);
        int damagelevel = PlayerPrefs.GetInt("stats_ninja_damagemultiplier_" + SelectedNinja);
        Bar_Boom.fillAmount = damagelevel * 0.125f;
        Bar_Boom_Gray.fillAmount = maxdamage[SelectedNinja] * 0.125f;
        Bar_Boom2.fillAmount = damagelevel * 0.125f;
        if (damagelevel >= 8)
        {
            BTN_BuyBoom.SetActive(false);
            BTN_BuyBoom2.SetActive(false);
            Text_BuyBoomCost.text = "-";
            Text_BuyBoomCost2.text = "-";
        }
        else
        {
            if (PlayerPrefs.GetInt("openninja" + SelectedNinja) == 1)
            {
                BTN_BuyBoom.SetActive(true);
                BTN_BuyBoom2.SetActive(true);
            }
            else
            {
                BTN_BuyBoom.SetActive(false);
                BTN_BuyBoom2.SetActive(false);
            }
            Text_BuyBoomCost.text = UpgradeCosts[damagelevel].ToString();
            Text_BuyBoomCost2.text = UpgradeCosts[damagelevel].ToString();
        }
        GlobalStack.currentDamagelvl = damagelevel;
        Model_Ninja[SelectedNinja].SetActive(true);
        // New arrays on each call, so the owned flags always belong to the ninja now selected.
        myCustomKimono = new int[materialsM.Length];
        myCustomBondage = new int[materialsM.Length];
        myCustomGloves = new int[materialsM.Length];
        myCustomPants = new int[materialsM.Length];
        for (int i = 0; i < materialsM.Length; i++)
        {
            // The key is the material index followed by the ninja id, for example "kimono"+2+5
            // gives "kimono25".
            myCustomKimono[i] = PlayerPrefs.GetInt("kimono" + i + SelectedNinja);
            myCustomBondage[i] = PlayerPrefs.GetInt("bondage" + i + SelectedNinja);
            myCustomGloves[i] = PlayerPrefs.GetInt("gloves" + i + SelectedNinja);
            myCustomPants[i] = PlayerPrefs.GetInt("pants" + i + SelectedNinja);
        }
    }
    public void _ChangeNinja(int index)
    {
        // Wraps around at either end of Model_Ninja.
        SelectedNinja += index;
        if (SelectedNinja >= Model_Ninja.Length)  SelectedNinja -= Model_Ninja.Length;
        if (SelectedNinja < 0)  SelectedNinja += Model_Ninja.Length;
        // A name saved under "CharName"+id wins over the default entry in names.
        if (!PlayerPrefs.HasKey("CharName" + SelectedNinja))
        {
            CharacterName1.text = NinjaName(false, SelectedNinja);
            CharacterName.text = CharacterName1.text;
        }
        else
        {
            CharacterName.text = PlayerPrefs.GetString("CharName" + SelectedNinja);
            CharacterName1.text = PlayerPrefs.GetString("CharName" + SelectedNinja);
        }
        SetNinjaSelectionInterface();
    }
    public void _ChangeNinjaListindex(int index)
    {
        Listselectinmag += index;
        SetNinjaSelectionInterface();
    }
    public void _ChangeNinjaByNum(int index)
    {
        // Converts a page-relative slot to a ninja id; page 1, slot 2 gives ninja 8.
        SelectedNinja =index+Listselectinmag*6;
        if (!PlayerPrefs.HasKey("CharName" + SelectedNinja))
        {
            CharacterName1.text = NinjaName(false, SelectedNinja);
            CharacterName.text = CharacterName1.text;
        }
        else
        {
            CharacterName.text = PlayerPrefs.GetString("CharName" + SelectedNinja);
            CharacterName1.text = PlayerPrefs.GetString("CharName" + SelectedNinja);
        }
        SetNinjaSelectionInterface();
        foreach (Image btn in buttonSelectMimja)
        {
            btn.color = Color.white;
        }
        buttonSelectMimja[SelectedNinja].color = Color.green;
    }
    public void _SetWindowAfterNinjaSelect(int index)
    {
        if (index == 0) { NextPanel = Panel_LocationSelect; }
        if (index == 1) { NextPanel = Panel_LeagueSelect; }
    }

    /// <summary>
    /// Saves the choice and copies it to GlobalStack. Outside story mode it resets to location 0
    /// and opens the location panel; in story mode it opens the story panel. It then reports the
    /// event through LANRIDORFlurry.
    /// </summary>
    public void _SelectNinja()
    {
        PlayerPrefs.SetInt("ninja_player", SelectedNinja);
        GlobalStack.selectperson = SelectedNinja;
        Panel_NinjaSelect.SetActive(false);
        GlobalStack.persongender = genderPlayer[SelectedNinja];
        if (IsStory == 0) { SelectedLocation = 0; SetLocationSelectionInterface();
            Panel_LocationSelect.SetActive(true); }
        else { Panel_Storymode.SetActive(true); UpdateStoryinfo(); }
        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player selected ninja " + SelectedNinja);
    }
    /// <summary>
    /// Previews a kimono material. Stepping below 0 jumps to the last index. Buy shows when the
    /// material is not owned; Select shows when it is owned and differs from the committed one.
    /// Males get materialsM in slot 2, females materialsW in slot 1.
    /// </summary>
    public void ChangeKimono(int count)
    {
        animcountcurrent+=1;
        selectedKimono += count;
        if (selectedKimono >= materialsM.Length)  selectedKimono -= materialsM.Length; 
        if (selectedKimono < 0)  selectedKimono = materialsM.Length - 1;
        // myCustomKimono and the other myCustom arrays hold the selected ninja's purchases, filled
        // by SetNinjaSelectionInterface.
        if (myCustomKimono[selectedKimono] == 1)
        {
            btnBuyCustoms[1].SetActive(false);
            if (selectKimono != selectedKimono) {btnSelectCustoms[1].SetActive(true);}
            textCosts[1].text = "Purchased";
        }
        else
        {
            btnBuyCustoms[1].SetActive(true);
            btnSelectCustoms[1].SetActive(false);
            textCosts[1].text = costKimono[selectedKimono].ToString();
        }
        if (genderPlayer[SelectedNinja])
        {
            // Renderer.materials returns a copy of the array, so the edited array must be assigned
            // back for the change to show.
            Material[] materials = personsMeshKimono[SelectedNinja].materials;
            materials[2] = materialsM[selectedKimono];
            personsMeshKimono[SelectedNinja].materials = materials; ;
        }
        else
        {
            Material[] materials = personsMeshKimono[SelectedNinja].materials;
            materials[1] = materialsW[selectedKimono];
            personsMeshKimono[SelectedNinja].materials = materials; ;
        }
    }
    /// <summary>
    /// Pants sit in slot 3 of the kimono renderer for both genders, taken from materialsM or
    /// materialsW.
    /// </summary>
    public void ChangePants(int count)
    {
        animcountcurrent += 1;
        selectedPants += count;
        if (selectedPants >= materialsM.Length)  selectedPants -= materialsM.Length;
        if (selectedPants < 0)  selectedPants += materialsM.Length;
        if (myCustomPants[selectedPants] == 1)
        {
            btnBuyCustoms[3].SetActive(false);
            if (selectPants != selectedPants) { btnSelectCustoms[3].SetActive(true); }
            textCosts[3].text = "Purchased";
        }
        else
        {
            btnBuyCustoms[3].SetActive(true);
            btnSelectCustoms[3].SetActive(false);
            textCosts[3].text = costPants[selectedPants].ToString();
        }
        if (genderPlayer[SelectedNinja])
        {
            Material[] materials = personsMeshKimono[SelectedNinja].materials;
            materials[3] = materialsM[selectedPants];
            personsMeshKimono[SelectedNinja].materials = materials; ;
        }
        else
        {
            Material[] materials = personsMeshKimono[SelectedNinja].materials;
            materials[3] = materialsW[selectedPants];
            personsMeshKimono[SelectedNinja].materials = materials; ;
        }
    }
    /// <summary>
    /// Bondage always uses materialsM in slot 0 of the bondage renderer, whatever the gender.
    /// </summary>
    public void ChangeBondage(int count)
    {
        animcountcurrent+=1;
        selectedBondage += count;
        if (selectedBondage >= materialsM.Length) selectedBondage -= materialsM.Length;
        if (selectedBondage < 0) selectedBondage += materialsM.Length;
        if (myCustomBondage[selectedBondage] == 1)
        {
            btnBuyCustoms[0].SetActive(false);
            if (selectBondage != selectedBondage) { btnSelectCustoms[0].SetActive(true); }
            textCosts[0].text = "Purchased";
        }
        else
        {
            btnBuyCustoms[0].SetActive(true);
            btnSelectCustoms[0].SetActive(false);
            textCosts[0].text = costBondage[selectedBondage].ToString();
        }
       
        if (genderPlayer[SelectedNinja])
        {
            Material[] materials = personsMeshBondage[SelectedNinja].materials;
            materials[0] = materialsM[selectedBondage];
            personsMeshBondage[SelectedNinja].materials = materials; ;
        }
        else
        {
            Material[] materials = personsMeshBondage[SelectedNinja].materials;
            materials[0] = materialsM[selectedBondage];
            personsMeshBondage[SelectedNinja].materials = materials; ;
        }
    }
    /// <summary>
    /// Gloves use slot 0 of the gloves renderer, from materialsM for males and materialsW for
    /// females.
    /// </summary>
    public void ChangeGloves(int count)
    {

        animcountcurrent+=1;
       
        selectedGloves += count;
        if (selectedGloves >= materialsM.Length) selectedGloves -= materialsM.Length;
        if (selectedGloves < 0) selectedGloves += materialsM.Length;
        if (myCustomGloves[selectedGloves] == 1)
        {
            btnBuyCustoms[2].SetActive(false);
            if (selectGloves != selectedGloves) { btnSelectCustoms[2].SetActive(true); }
            textCosts[2].text = "Purchased";
        }
        else
        {
            btnBuyCustoms[2].SetActive(true);
            btnSelectCustoms[2].SetActive(false);
            textCosts[2].text = costGloves[selectedGloves].ToString();
        }
        if (genderPlayer[SelectedNinja])
        {
            Material[] materials = personsMeshGloves[SelectedNinja].materials;
            materials[0] = materialsM[selectedGloves];
            personsMeshGloves[SelectedNinja].materials = materials; ;
        }
        else
        {
            Material[] materials = personsMeshGloves[SelectedNinja].materials;
            materials[0] = materialsW[selectedGloves];
            personsMeshGloves[SelectedNinja].materials = materials; ;
        }
    }


    /// <summary>
    /// Commits the previewed material and hands it to GlobalStack for the fight scene; the Select
    /// methods below do the same for the other parts.
    /// </summary>
    public void SelectKimono()
    {
        selectKimono = selectedKimono;
        GlobalStack.selectkimono = selectedKimono;
    }
    /// <summary>
    /// Lets GlobalStack write out its state when the application closes.
    /// </summary>
    void OnApplicationQuit()
    {
        GlobalStack.Saver();
    }
    public void SelectBondage()
    {
        selectBondage = selectedBondage;
        GlobalStack.selectbondage = selectedBondage;
    }
    public void SelectGloves()
    {
        selectGloves = selectedGloves;
        GlobalStack.selectgloves = selectedGloves;
    }
    public void SelectPants()
    {
        selectPants = selectedPants;
        GlobalStack.selectpants = selectedPants;
    }
    /// <summary>
    /// Deducts the price only when the player can afford it (250 money for ninja 2 at 200 leaves
    /// 50). The panel and money text are redrawn either way.
    /// </summary>
    public void _TryToBuyNinja()
    {
        int money = PlayerPrefs.GetInt("money");
        if (money >= NinjaCosts[SelectedNinja])
        {
            money -= NinjaCosts[SelectedNinja];
            PlayerPrefs.SetInt("money", money);
            PlayerPrefs.SetInt("openninja" + SelectedNinja, 1);
            FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player buyed ninja " + SelectedNinja);
            // An ad is shown at most once per 60 units of the GBNHZshow timer after a purchase.
            // lastAdTime records when the last ad was shown.
            if (Mathf.Abs(GBNHZshow.Instance.t - lastAdTime) > 60)
            {
                lastAdTime = GBNHZshow.Instance.t;
                GBNHZshow.Instance.ShowNow();
            }
        }
        SetNinjaSelectionInterface();
        money_Update();
        animcountcurrent += 1;
    }
    /// <summary>
    /// Runs only below maxbeltlvl. Even when the player can't afford the belt, the panel is redrawn
    /// and GBNHZshow.ShowNow is called with no time throttle.
    /// </summary>
    public void _TryToBuyBelt()
    {
        int money = PlayerPrefs.GetInt("money");
        beltlvl = PlayerPrefs.GetInt("beltlevel" + SelectedNinja);
        if (beltlvl < maxbeltlvl)
        {
            // The price is that of the next belt.
            if (money >= BeltCosts[beltlvl])
            {
                money -= BeltCosts[beltlvl];
                PlayerPrefs.SetInt("money", money);
                PlayerPrefs.SetInt("beltlevel" + SelectedNinja, beltlvl + 1);
                beltlvl += 1;
                FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player buyed belt " + SelectedNinja);
            }
            SetNinjaSelectionInterface();
            money_Update();
            animcountcurrent += 1;
            GBNHZshow.Instance.ShowNow();
        }
    }
    /// <summary>
    /// Saves ownership under the same key SetNinjaSelectionInterface reads. ChangeGloves(0) then
    /// redraws the preview so it shows "Purchased" without moving the selection.
    /// </summary>
    public void _TryToBuySkinGloves()
    {
        int money = PlayerPrefs.GetInt("money");
        int skinid = selectedGloves;
        if (money >= costGloves[skinid])
        {
            money -= costGloves[skinid];
            PlayerPrefs.SetInt("money", money);
            PlayerPrefs.SetInt("gloves" + skinid + SelectedNinja, 1);
            FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player buyed gloves " + skinid);
            myCustomGloves[skinid] = 1;
            SetNinjaSelectionInterface();
            money_Update();
            ChangeGloves(0);
            animcountcurrent += 1;
        }
    }
    public void _TryToBuySkinKimono()
    {
        int skinid = selectedKimono;
        int money = PlayerPrefs.GetInt("money");
        if (money >= costKimono[skinid])
        {
            money -= costKimono[skinid];
            PlayerPrefs.SetInt("money", money);
            PlayerPrefs.SetInt("kimono" + skinid + SelectedNinja, 1);
            FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player buyed Kimono " + skinid);
            myCustomKimono[skinid] = 1;
            SetNinjaSelectionInterface();
            money_Update();
            ChangeKimono(0);
            animcountcurrent += 1;
        }
    }
    public void _TryToBuySkinPants()
    {
        int skinid = selectedPants;
        int money = PlayerPrefs.GetInt("money");
        if (money >= costPants[skinid])
        {
            money -= costPants[skinid];
            PlayerPrefs.SetInt("money", money);
            PlayerPrefs.SetInt("pants" + skinid + SelectedNinja, 1);
            FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player buyed pants " + skinid);
            myCustomPants[skinid] = 1;
            SetNinjaSelectionInterface();
            money_Update();
            ChangePants(0);
            animcountcurrent += 1;
        }
    }
    public void _TryToBuySkinBondage()
    {
        int skinid = selectedBondage;
        int money = PlayerPrefs.GetInt("money");
        if (money >= costBondage[skinid])
        {
            money -= costBondage[skinid];
            PlayerPrefs.SetInt("money", money);
            PlayerPrefs.SetInt("bondage" + skinid + SelectedNinja, 1);
            FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player buyed bondage " + skinid);
            myCustomBondage[skinid] = 1;
            SetNinjaSelectionInterface();
            money_Update();
            ChangeBondage(0);
            animcountcurrent += 1;
        }
    }

    /// <summary>
    /// The price is checked before the cap, so a capped stat changes nothing even when affordable.
    /// Money is written back in every affordable case, unchanged when capped. Example: HP level 2
    /// costs 110 and moves to level 3.
    /// </summary>
    public void _TryToBuyUpgrade(bool HP)
    {
        int money = PlayerPrefs.GetInt("money");
        beltlvl = PlayerPrefs.GetInt("beltlevel" + SelectedNinja);
        int currentUpgrade;
        if (HP) { currentUpgrade = PlayerPrefs.GetInt("stats_ninja_hp_" + SelectedNinja); }
        else { currentUpgrade = PlayerPrefs.GetInt("stats_ninja_damagemultiplier_" + SelectedNinja); }
        if (money >= UpgradeCosts[currentUpgrade])
        {
            // A capped stat changes nothing.
            if (HP && currentUpgrade < maxstamina[SelectedNinja])
            {
                money -= UpgradeCosts[currentUpgrade];
                PlayerPrefs.SetInt("stats_ninja_hp_" + SelectedNinja, currentUpgrade + 1);
                FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player upgraded HP on ninja " + SelectedNinja + " to level " + (currentUpgrade + 1));
                if (Mathf.Abs(GBNHZshow.Instance.t - lastAdTime) > 60)
                {
                    lastAdTime = GBNHZshow.Instance.t;
                    GBNHZshow.Instance.ShowNow();
                }
            }
            else if (!HP && currentUpgrade < maxdamage[SelectedNinja])
            {
                if (Mathf.Abs(GBNHZshow.Instance.t - lastAdTime) > 60)
                {
                    lastAdTime = GBNHZshow.Instance.t;
                    GBNHZshow.Instance.ShowNow();
                }
                money -= UpgradeCosts[currentUpgrade];
                PlayerPrefs.SetInt("stats_ninja_damagemultiplier_" + SelectedNinja, currentUpgrade + 1);
                FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player upgraded Damage on ninja " + SelectedNinja + " to level " + (currentUpgrade + 1));
            }
            PlayerPrefs.SetInt("money", money);
            
        }
        
        SetNinjaSelectionInterface();
        money_Update();
        animcountcurrent += 1;
    }

    /// <summary>
    /// Arrows hide at the ends, so location browsing does not wrap. Only the chosen location model
    /// and its name are active.
    /// </summary>
    void SetLocationSelectionInterface()
    {
        if (SelectedLocation >= Model_Location.Length - 1) { BTN_NextLocation.SetActive(false); }
        else { BTN_NextLocation.SetActive(true); }
        if (SelectedLocation <= 0) { BTN_PreviousLocation.SetActive(false); }
        else { BTN_PreviousLocation.SetActive(true); }
        for (int i = 0; i < Model_Location.Length; i++)
        {
            if (i == SelectedLocation)
            {
                Model_Location[i].SetActive(true);
                LocationName[i].SetActive(true);
            }
            else
            {
                Model_Location[i].SetActive(false);
                LocationName[i].SetActive(false);
            }
        }
        // Shows the price when the location is locked and the select button when it is unlocked.
        if (PlayerPrefs.GetInt("openlocation" + SelectedLocation) == 0)
        {
            BTN_BuyLocation.SetActive(true);
            Text_LocationCost.text = LocationCosts[SelectedLocation].ToString();
            BTN_SelectLocation.SetActive(false);
        }
        else
        {
            BTN_BuyLocation.SetActive(false);
            BTN_SelectLocation.SetActive(true);
        }
    }

    /// <summary>
    /// No bounds check here; it relies on the hidden arrows at the ends.
    /// </summary>
    public void _ChangeLocation(int index)
    {
        SelectedLocation += index;
        SetLocationSelectionInterface();
    }
    /// <summary>
    /// The enemy is one level above the player's game level until level 10. For example 4 gives 5,
    /// 10 gives 10, and 12 gives 12.
    /// </summary>
    public void SetCurrentGetEnded()
    {
        if (gameLevelCurrent < 10)
        {
            enemyninja_level = gameLevelCurrent + 1;
        }
        else
        {
            enemyninja_level = gameLevelCurrent;
        }
    }
    /// <summary>
    /// Writes the shown name back to "CharName"+id, so later lookups find the key. The label shows
    /// the number of the next fight, not the enemy level.
    /// </summary>
    public void SetFightScreen()
    {
        if (!PlayerPrefs.HasKey("CharName" + SelectedNinja))
        {
            CharacterName.text = NinjaName(false, SelectedNinja);
        }
        else
        {
            CharacterName.text = PlayerPrefs.GetString("CharName" + SelectedNinja);
        }
        // Stores the shown name so later reads use HasKey and skip NinjaName.
        PlayerPrefs.SetString("CharName" + SelectedNinja, CharacterName.text); ;
        Text_EnemyLevel.text = "Fight: " + (GlobalStack.fights + 1);

    }
    /// <summary>
    /// Restores committed costumes first. It picks a model id from 1 up to Length-1 (the upper
    /// bound of the int Random.Range is exclusive) and rerolls while it matches the player's ninja.
    /// A random skin is taken from the gender's material list, and the skin and name are saved for
    /// the fight scene.
    /// </summary>
    public void GenerateEnemy()
    {
        SetSelected();
        for (int i = 0; i < FightScreen_EnemyNinjas.Length; i++)
        {
            FightScreen_EnemyNinjas[i].SetActive(false);
        }
        int EnemyModel = Random.Range(1, FightScreen_EnemyNinjas.Length);
        while (EnemyModel == SelectedNinja)
        {
            EnemyModel = Random.Range(1, FightScreen_EnemyNinjas.Length);
        }
        GlobalStack.selectenemy = EnemyModel;
        enemyninja_model = EnemyModel;
        EnemyName.text = NinjaName(true, EnemyModel);
        if (genderEnemy[EnemyModel])
        {
            int skinid = Random.Range(0, materialsM.Length);
            FightScreen_EnemyNinjas[EnemyModel].SetActive(true);
            GlobalStack.selectenemycustom = skinid;
            PlayerPrefs.SetInt("enemyformMain", skinid);
        }
        else
        {
            int skinid = Random.Range(0, materialsW.Length);
            FightScreen_EnemyNinjas[EnemyModel].SetActive(true);
            GlobalStack.selectenemycustom = skinid;
            PlayerPrefs.SetInt("enemyformMain", skinid);
        }
        Model_Ninja[SelectedNinja].SetActive(true);
        GlobalStack.enemygender = genderEnemy[EnemyModel];
        PlayerPrefs.SetString("EnemyName", EnemyName.text);
    }

    /// <summary>
    /// Same as GenerateEnemy, but with a fixed model id and no reroll, so the enemy can match the
    /// player's ninja.
    /// </summary>
    public void GenerateEnemy(int id)
    {
        SetSelected();
        for (int i = 0; i < FightScreen_EnemyNinjas.Length; i++)
        {
            FightScreen_EnemyNinjas[i].SetActive(false);
        }
        int EnemyModel = id;
        GlobalStack.selectenemy = EnemyModel;
        enemyninja_model = EnemyModel;
        EnemyName.text = NinjaName(true, EnemyModel);
        if (genderEnemy[EnemyModel])
        {
            int skinid = Random.Range(0, materialsM.Length);
            FightScreen_EnemyNinjas[EnemyModel].SetActive(true);
            GlobalStack.selectenemycustom = skinid;
            PlayerPrefs.SetInt("enemyformMain", skinid);
        }
        else
        {
            int skinid = Random.Range(0, materialsW.Length);
            FightScreen_EnemyNinjas[EnemyModel].SetActive(true);
            GlobalStack.selectenemycustom = skinid;
            PlayerPrefs.SetInt("enemyformMain", skinid);
        }
        Model_Ninja[SelectedNinja].SetActive(true);
        GlobalStack.enemygender = genderEnemy[EnemyModel];
        PlayerPrefs.SetString("EnemyName", EnemyName.text);
    }
    /// <summary>
    /// Reads the saved story flag, falling back to IsStory, to decide between the location panel
    /// (reset to index 0) and the story panel.
    /// </summary>
    public void Back()
    {
        for (int i = 0; i < FightScreen_EnemyNinjas.Length; i++)
        {
            FightScreen_EnemyNinjas[i].SetActive(false);
        }
        Model_Ninja[SelectedNinja].SetActive(false);
        if (PlayerPrefs.GetInt("storymod", IsStory) == 0)
        {
            SelectedLocation = 0;
            SetLocationSelectionInterface();
            Panel_LocationSelect.SetActive(true);
        }
        else
        {
            Panel_Storymode.SetActive(true);
        }
    }
    /// <summary>
    /// Steps each preview forward one index at a time until it equals the committed value. Each
    /// step reapplies materials and button states. Wrapping on materialsM.Length reaches every
    /// index, provided the committed value is in range.
    /// </summary>
    public void SetSelected()
    {
        while (selectBondage != selectedBondage)
        {
            ChangeBondage(+1);
        }
        while (selectGloves != selectedGloves)
        {
            ChangeGloves(+1);
        }
        while (selectKimono != selectedKimono)
        {
            ChangeKimono(+1);
        }
        while (selectPants != selectedPants)
        {
            ChangePants(+1);
        }
    }

    /// <summary>
    /// Not clamped. The level affects only what _Fight saves, since SetFightScreen does not display
    /// it.
    /// </summary>
    public void _ChangeEnemyLevel(int amount)
    {
        enemyninja_level += amount;
        SetFightScreen();
    }

    /// <summary>
    /// Saves the location under "location"; the int overload below sets the selection without
    /// saving that key.
    /// </summary>
    public void _SelectLocation()
    {
        PlayerPrefs.SetInt("location", SelectedLocation);
        GlobalStack.selectedlocal = SelectedLocation;
        SetFightScreen();
    }
    public void _SelectLocation(int i)
    {
        GlobalStack.selectedlocal = i;
        SelectedLocation = i;
        SetLocationSelectionInterface();
        SetFightScreen();
    }

    /// <summary>
    /// The enemy's HP and damage multiplier both take the enemy level. Scores and the reward are
    /// reset, and fights are counted only outside story mode. The scene name is one-based: location
    /// index 2 loads "location3".
    /// </summary>
    public void _Fight()
    {
        PlayerPrefs.SetInt("hp_enemy", enemyninja_level);
        PlayerPrefs.SetInt("damagemultiplier_enemy", enemyninja_level);
        PlayerPrefs.SetInt("ninja_enemy", enemyninja_model);
        PlayerPrefs.SetInt("comp_score", 0);
        PlayerPrefs.SetInt("player_score", 0);
        PlayerPrefs.SetInt("reward", 0);
        if (IsStory == 0)
        {
            GlobalStack.fights += 1;
        }
        PlayerPrefs.SetInt("storymod", IsStory);
        PlayerPrefs.SetInt("maxstageinstory", MaxStageInStory);
        PlayerPrefs.SetInt("fightcount", GlobalStack.fights);
        PlayerPrefs.SetInt("adscount", adscount);
        Application.LoadLevel("location" + (SelectedLocation+1).ToString());
    }
    /// <summary>
    /// Unlocks the shown location if it is affordable, with the same 60-unit throttle on ShowNow as
    /// ninja purchases.
    /// </summary>
    public void _TryToBuyLocation()
    {
        int money = PlayerPrefs.GetInt("money");
        if (money >= LocationCosts[SelectedLocation])
        {
            money -= LocationCosts[SelectedLocation];
            PlayerPrefs.SetInt("money", money);
            PlayerPrefs.SetInt("openlocation" + SelectedLocation, 1);
            if (Mathf.Abs(GBNHZshow.Instance.t - lastAdTime) > 60)
            {
                lastAdTime = GBNHZshow.Instance.t;
                GBNHZshow.Instance.ShowNow();
            }
        }
        money_Update();
        SetLocationSelectionInterface();
    }
    /// <summary>
    /// The money label always reads the "money" key, so callers must save first.
    /// </summary>
    public void money_Update()
    {
        Text_Money.text = PlayerPrefs.GetInt("money").ToString();
        
    }
    /// <summary>
    /// Adds cash to the saved balance, reports a "Reward" event, and refreshes the label; a
    /// negative amount lowers the balance.
    /// </summary>
    public void GiveHimSomeMoney(int cash)
    {
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + cash);
        LANRIDORFlurry.Instance.pSetEventStr("Reward");
        money_Update();
    }
}
