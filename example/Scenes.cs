// The scenes, built in code as their scene files would hold them: an object for every Inspector slot
// that a script uses, plausible values in the arrays, blank placeholders for art.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using ControlFreak2;

public static class Scenes
{
    // A fresh start of the game: the scenes registered under their build indexes, the menu loaded.
    public static void Boot()
    {
        Engine.Reset();
        // Reset does not restore the screen size, so Boot sets it, and a second Boot starts from
        // the same 1920 by 1080.
        Screen.width = 1920;
        Screen.height = 1080;
        // Only builders are registered here. Build indexes 1 to 6 share the Fight builder, and
        // Application.loadedLevel tells them apart.
        Engine.AddScene(0, "menu", Menu);
        for (int i = 1; i <= 6; i++) Engine.AddScene(i, "location" + i, Fight);
        Engine.AddScene(7, "rig", RigScene);
        // Run outside a frame, the load builds the whole menu first and only then wakes its root
        // objects, so each script's Awake can already find any active script of the scene.
        Engine.Load(0);
    }

    static void Menu()
    {
        // Arrays that are not named get 9 elements, and named ones get their own length:
        // StoryButtons gets 10 objects and materialsM 5 materials. Only null fields of
        // engine-object types are filled, so the values set below are left to this method.
        MenuManager menu = Fill(Add<MenuManager>("MenuManager"), 9, ("materialsM", 5), ("materialsW", 5), ("btnBuyCustoms", 4), ("btnSelectCustoms", 4), ("btnSelectedCustoms", 4),
            ("textCosts", 4), ("beltSprite", 8), ("Model_Location", 6), ("LocationName", 6), ("StoryButtons", 10));
        menu.genderPlayer = new[] { true, false, true, true, false, true, false, true, true };
        // Both fields hold one array, so a write through either one shows in the other.
        menu.genderEnemy = menu.genderPlayer;
        menu.names = new[] { "Kenji", "Aiko", "Hiro", "Daichi", "Yuki", "Ren", "Sakura", "Taro", "Jiro" };
        // The chained assignment gives all four cost fields the same array.
        menu.costGloves = menu.costBondage = menu.costKimono = menu.costPants = new[] { 0, 100, 150, 200, 250 };
        menu.maxbeltlvl = 8;
        menu.maxdamage = new[] { 2, 5, 5, 6, 6, 7, 7, 8, 8 };
        menu.maxstamina = new[] { 2, 3, 6, 5, 7, 6, 8, 7, 8 };
        // Each character's four clothing renderers become children of its model, so showing or
        // hiding Model_Ninja[i] shows or hides its clothes as well.
        for (int i = 0; i < 9; i++)
            foreach (Renderer part in new[] { menu.personsMeshKimono[i], menu.personsMeshBondage[i], menu.personsMeshGloves[i], menu.personsMeshPants[i] })
                part.transform.parent = menu.Model_Ninja[i].transform;
        foreach (GameObject panel in new[] { menu.Panel_LocationSelect, menu.Panel_Storymode, menu.Panel_LeagueSelect, menu.Panel_NinjaSelect })
            panel.SetActive(false);
        foreach (GameObject model in menu.FightScreen_MyNinjas.Concat(menu.FightScreen_EnemyNinjas)) model.SetActive(false);
        // Each story stage's button sets up its fight: an enemy and a location.
        for (int i = 0; i < menu.StoryButtons.Length; i++)
        {
            // Each listener captures its own copy; capturing i itself would give every button the
            // loop's final value, 10.
            int stage = i;
            menu.StoryButtons[i].AddComponent<Image>();
            menu.StoryButtons[i].AddComponent<Button>().onClick.AddListener(() =>
            {
                // Enemies cycle through 1 to 8 and locations through 0 to 5: stage 7 gets enemy 8
                // and location 1, and stage 8 gets enemy 1 and location 2.
                menu.GenerateEnemy(1 + stage % 8);
                menu._SelectLocation(stage % 6);
            });
        }
        Helper helper = Fill(Add<Helper>("Helper"), 3);
        helper.helptext.gameObject.SetActive(false);
        foreach (Button level in helper.levelbuttons) level.gameObject.AddComponent<Image>();
        Add<GBNHZshow>("GBNHZshow");
        Add<LANRIDORFlurry>("LANRIDORFlurry");
        AdsActivator ads = Add<AdsActivator>("AdsActivator");
        // The middle slot is null, and the filter below keeps SetActive off it, so only the two
        // real ads are hidden.
        ads.ads = new[] { new GameObject("Ad1"), null, new GameObject("Ad2") };
        foreach (GameObject ad in ads.ads.Where(a => a != null)) ad.SetActive(false);
        Add<ButtonYouTube>("ButtonYouTube");
        Resizer resizer = Add<Resizer>("Resizer");
        resizer.btn = new GameObject[3];
        for (int x = -300, i = 0; i < 3; x += 300, i++)
        {
            resizer.btn[i] = new GameObject("Stretched" + x);
            resizer.btn[i].transform.position = new Vector3(x, 100, 0);
        }
        RewardButton("RewardButton", 0);
    }

    static void Fight()
    {
        Add<Selector>("Selector");
        Add<GBNHZshow>("GBNHZshow");
        Add<LANRIDORFlurry>("LANRIDORFlurry");
        GameObject rig = Add<InputRig>("InputRig").gameObject;
        new GameObject("TouchCanvas", typeof(RectTransform), typeof(Canvas)).transform.parent = rig.transform;
        // StartGenerate runs during the build, before any script of the scene has had Awake,
        // PlayerMesh's own included. The genders come from GlobalStack as the previous scene left
        // them. Player1 is made first, so it comes first in FindObjectsOfType.
        Fighter("Player1", -2, GlobalStack.persongender).StartGenerate(false);
        Fighter("Player2", 2, GlobalStack.enemygender).StartGenerate(true);
        PlayerFolow shadow = Add<PlayerFolow>("Shadow");
        shadow.gameObject.AddComponent<MeshRenderer>();
        shadow.pName = "Player1";
        shadow.floor = 0.05f;
        Add<Controller_Screen>("Controller_Screen");
        Add<AbstractInputController>("InputController");
        Add<AbstractButtonHandler>("AbstractButtonHandler");
        Add<RELOAD>("RELOAD");
        GameController result = Add<GameController>("ResultScreen");
        // Rewardlose is set before Fill, which fills only null fields, so Fill keeps this type-1
        // reward button and fills the result screen's other slots, giving arrays one element each.
        result.Rewardlose = RewardButton("Rewardlose", 1);
        result.Rewardlose.transform.parent = result.transform;
        // The result screen stays hidden until Host.End activates it, so its scripts wake only
        // then.
        Fill(result, 1).gameObject.SetActive(false);
        result.Story.SetActive(false);
        result.nonStory.SetActive(false);
        GameObject storyButton = new GameObject("StoryButton", typeof(RectTransform), typeof(Text), typeof(Button));
        storyButton.transform.parent = result.Story.transform;
        result.blas.transform.position = new Vector3(0, -200, 0);
    }

    static PlayerMesh Fighter(string name, float x, bool gender)
    {
        PlayerMesh mesh = Fill(Add<PlayerMesh>(name), 9);
        mesh.gameObject.AddComponent<ControlsScript>().currentLifePoints = 100;
        mesh.gender = gender;
        mesh.transform.position = new Vector3(x, 0, 1);
        return mesh;
    }

    static void RigScene()
    {
        Transform[] bones = Bones("OriginalRig");
        GameObject original = bones[0].parent.gameObject;
        // The original rig is hidden, so neither FindObjectsOfType nor Host's show command sees
        // its HitBoxesScript. Each of its three bones gets one HitBox.
        original.SetActive(false);
        original.AddComponent<HitBoxesScript>().hitBoxes = bones.Select(bone => new HitBox { position = bone }).ToArray();
        GameObject copy1 = Bones("CopyRig1")[0].parent.gameObject, copy2 = Bones("CopyRig2")[0].parent.gameObject;
        CreateNewCharacter create = Add<CreateNewCharacter>("CreateNewCharacter");
        create.originalHitBox = original;
        create.copyHitBox = copy1;
        ChangerBone changer = Add<ChangerBone>("ChangerBone");
        changer.original = original;
        changer.Copy = copy1;
        changer.CopyList = new[] { copy1, copy2 };
        changer.obj = new Object[] { new MoveInfo { name = "Punch" }, new MoveInfo { name = "Kick" }, new Material("NotAMove") };
    }

    static Transform[] Bones(string rig)
    {
        Transform root = new GameObject(rig).transform;
        Transform[] bones = new[] { "Hips", "Spine", "Head" }.Select(bone => new GameObject(bone).transform).ToArray();
        foreach (Transform bone in bones) bone.parent = root;
        return bones;
    }

    // The rewarded-ad button: a click makes the loader, as the scene's button does.
    static Button RewardButton(string name, int rewardType)
    {
        Button button = new GameObject(name, typeof(RectTransform), typeof(Button), typeof(GBNHZbtnReward)).GetComponent<Button>();
        // The listener captures rewardType: 0 for the menu's button and 1 for Rewardlose.
        button.onClick.AddListener(() => RewardLoader(rewardType));
        return button;
    }

    public static GBNHZshowReward RewardLoader(int rewardType)
    {
        // This needs an active GBNHZbtnReward. Rewardlose lies under the result screen, which
        // stays inactive until Host.End, and when none is found the next line throws.
        GBNHZbtnReward button = Object.FindObjectOfType<GBNHZbtnReward>();
        // The button stays off until GBNHZbtnReward.EndLoading makes it interactable again.
        button.GetComponent<Button>().interactable = false;
        // This runs outside any build, so AddComponent wakes the loader at once. Its Awake and
        // OnEnable see rewardType and btn still at their defaults, and only its Start, in the next
        // frame, sees the values set below.
        GBNHZshowReward loader = new GameObject("RewardLoader").AddComponent<GBNHZshowReward>();
        loader.rewardType = rewardType;
        loader.btn = button.gameObject;
        return loader;
    }

    static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    // Fills each empty Inspector slot of a script with a child object or a blank asset; an array gets
    // the length that sizes gives for its field, else count.
    static T Fill<T>(T script, int count, params (string field, int size)[] sizes) where T : MonoBehaviour
    {
        // typeof(T).GetFields lists public fields. Value-type fields are never null, so they are
        // skipped, as are fields already set. For example, Fill(helper, 3) gives levelbuttons
        // three Buttons named levelbuttons0 to levelbuttons2.
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.GetValue(script) == null))
        {
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            if (!typeof(Object).IsAssignableFrom(type)) continue;
            if (!field.FieldType.IsArray) { field.SetValue(script, Make(type, field.Name, script.transform)); continue; }
            // A named size wins over count, and only the first entry for a field counts.
            int length = sizes.Any(s => s.field == field.Name) ? sizes.First(s => s.field == field.Name).size : count;
            Array array = Array.CreateInstance(type, length);
            for (int i = 0; i < length; i++) array.SetValue(Make(type, field.Name + i, script.transform), i);
            field.SetValue(script, array);
        }
        return script;
    }

    static object Make(Type type, string name, Transform parent)
    {
        // Materials and sprites are assets and get no object. Every other type gets a child object
        // under the script's object, named after its slot.
        if (type == typeof(Material)) return new Material(name);
        if (type == typeof(Sprite)) return new Sprite { name = name };
        GameObject slot = new GameObject(name, typeof(RectTransform));
        slot.transform.parent = parent;
        if (type == typeof(GameObject)) return slot;
        // Fill runs only inside scene builders, where AddComponent wakes nothing, so these
        // components wake together with the rest of the scene.
        Component component = slot.AddComponent(type);
        if (component is Renderer renderer) renderer.materials = new[] { "a", "b", "c", "d" }.Select(s => new Material("blank")).ToArray();
        return component;
    }
}
