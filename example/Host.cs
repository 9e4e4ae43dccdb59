// The example: plays the Unity host's part. It builds the scenes (Scenes.cs), runs the engine
// stand-in's loop and takes typed commands, one a line, as a player's clicks and keys. Each command
// that acts is followed by one frame; a scene load waits for that frame's end, as in Unity.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Each frame stands for 0.1 s of unscaled time, and Engine.Frame multiplies it by
    /// Time.timeScale for deltaTime, so with a time scale of 0 a frame moves no scaled time on.
    /// </summary>
    const float FrameSeconds = 0.1f;
    const string Help = @"Commands:
  load NAME|INDEX            load a scene (menu 0, location1..location6 1..6, rig 7)
  call TYPE METHOD [ARGS]    call a public method of the first active script of TYPE, as an OnClick does
  set TYPE FIELD VALUE       set a public field, as in the Inspector
  get TYPE MEMBER            print a static member, or a field of the first active script of TYPE
  click NAME                 click the named button
  key Z|U                    press a key for one frame
  frames N | seconds S       run N frames, or S seconds, of 0.1 s
  end LIFE1 LIFE2            end the fight with the fighters' life points: the result screen shows
  reward 0|1                 make the rewarded-ad loader (0 coins, 1 skip the battle)
  show [TEXT]                the active objects, or those whose name holds TEXT
  prefs [TEXT]               PlayerPrefs, or those whose key holds TEXT
  quit";

    /// <summary>
    /// Boot loads the menu outside any frame, so its scripts get Awake and OnEnable at once. The
    /// first frame then runs their Start and Update before the first command is read. At the end of
    /// input Main returns without quit, so no OnApplicationQuit is sent.
    /// </summary>
    public static void Main()
    {
        Scenes.Boot();
        Engine.Frame(FrameSeconds);
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A command that throws is printed and skips its frame, since the throw leaves Run
            // before Engine.Frame.
            try { if (!Run(line)) return; }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    // Carries out one command; false on quit.
    public static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            // A number is taken as a build index and anything else as a scene name, so "load 3"
            // and "load location3" load the same scene. The load runs outside a frame and so
            // happens at once, before the frame that follows it.
            case "load": if (int.TryParse(w[1], out int index)) Engine.Load(index); else Engine.Load(w[1]); break;
            case "call": Call(Script(w[1]), w[2], w.Skip(3).ToArray()); break;
            case "set":
                FieldInfo field = Script(w[1]).GetType().GetField(w[2]);
                // The value is converted with the invariant culture, so "0.5" reads as a half in
                // any locale. An unknown field name gives a null field, and this line throws.
                field.SetValue(Script(w[1]), Convert.ChangeType(w[3], field.FieldType, CultureInfo.InvariantCulture));
                break;
            // Reading returns before the frame, as show, prefs, frames and seconds do, so it moves
            // no time on.
            case "get": Console.WriteLine(w[1] + "." + w[2] + " = " + Format(Get(w[1], w[2]))); return true;
            case "click":
                Button button = GameObject.Find(w[1])?.GetComponent<Button>() ?? throw new ArgumentException("no active button " + w[1]);
                // A button that is not interactable is not clicked, but the frame after it still
                // runs. A handler that loads a scene loads it at once, since the click happens
                // outside a frame.
                if (button.interactable) button.onClick.Invoke(); else Console.WriteLine(w[1] + " is not interactable");
                break;
            // The key name is matched regardless of case, so "key z" works. The key stays down
            // only for the frame that follows, which clears it at its end.
            case "key": Engine.Press(Enum.Parse<KeyCode>(w[1], true)); break;
            case "frames":
            case "seconds":
                // For frames N the count is divided by 1, and for seconds S by 0.1, so "seconds 2"
                // gives 20 frames. The count is then rounded, so "frames 2.6" runs 3 frames. These
                // frames are the whole effect, so no extra frame follows.
                float count = float.Parse(w[1], CultureInfo.InvariantCulture) / (w[0] == "frames" ? 1 : FrameSeconds);
                for (int i = 0; i < Math.Round(count); i++) Engine.Frame(FrameSeconds);
                return true;
            case "end": End(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "reward": Scenes.RewardLoader(int.Parse(w[1])); break;
            case "show": Show(w.Length > 1 ? w[1] : ""); return true;
            case "prefs":
                foreach (var pref in Engine.Prefs.Where(p => w.Length < 2 || p.Key.Contains(w[1]))) Console.WriteLine(pref.Key + " = " + pref.Value);
                return true;
            case "quit": Engine.Quit(); return false;
            default: Console.WriteLine(Help); return true;
        }
        // A load asked for inside this frame's Start, Update or coroutines is held by Engine until
        // the frame ends.
        Engine.Frame(FrameSeconds);
        return true;
    }

    // The fight engine's part at a fight's end: the fighters' life points are set and the result
    // screen is shown.
    public static void End(float life1, float life2)
    {
        // FindObjectsOfType lists active scripts in the order their objects were made.
        // Scenes.Fight makes Player1 before Player2, so index 0 is Player1. With fewer than two
        // active fighters, the indexing throws.
        ControlsScript[] fighters = Object.FindObjectsOfType<ControlsScript>();
        fighters[0].currentLifePoints = life1;
        fighters[1].currentLifePoints = life2;
        // The result screen is inactive until now, and FindObjectsOfType skips inactive objects,
        // so every object is searched. SetActive then wakes its scripts; with no GameController in
        // the scene, First throws.
        Engine.Objects().Select(g => g.GetComponent<GameController>()).First(c => c != null).gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the exact simple type name matches, so subclasses and scripts on inactive objects are
    /// not found.
    /// </summary>
    static MonoBehaviour Script(string type)
    {
        return Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(m => m.GetType().Name == type)
            ?? throw new ArgumentException("no active " + type);
    }

    static void Call(MonoBehaviour script, string name, string[] args)
    {
        // Overloads are told apart only by argument count: the first public method with that name
        // and count wins, whatever its parameter types.
        MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException(script.GetType().Name + " has no public " + name + " taking " + args.Length + " arguments");
        object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // DoNotWrapExceptions lets an exception from the script reach Main with its own message,
        // not inside a TargetInvocationException.
        method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, values, null);
    }

    static object Get(string typeName, string member)
    {
        Type type = new[] { typeof(MenuManager).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == typeName);
        MemberInfo info = type.GetMember(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)[0];
        // Only fields and properties are handled, and any other member kind fails this cast. An
        // instance member is read from the first active script of the type.
        bool isStatic = info is FieldInfo f ? f.IsStatic : ((PropertyInfo)info).GetMethod.IsStatic;
        object target = isStatic ? null : Script(typeName);
        return info is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)info).GetValue(target);
    }

    static string Format(object value)
    {
        if (value is Array array) return "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]";
        if (value is HitBox hitBox) return hitBox.position.name + " of " + hitBox.position.parent.name;
        // The overloaded == makes a destroyed engine object print "null". Other values use the
        // invariant culture, so 0.5 prints "0.5".
        return value == null || value is Object o && o == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static void Show(string filter)
    {
        // Objects with an inactive parent are skipped too. An empty filter matches every name,
        // since each string contains the empty string.
        foreach (GameObject g in Engine.Objects().Where(g => g.activeInHierarchy && g.name.Contains(filter)))
        {
            string line = g.name + " at " + g.transform.position;
            if (g.GetComponent<Text>() is Text text) line += " text \"" + text.text + "\"";
            if (g.GetComponent<Image>() is Image image) line += " image(" + Format(image.sprite) + ", " + image.color + ", fill " + Format(image.fillAmount) + ")";
            if (g.GetComponent<Slider>() is Slider slider) line += " slider " + Format(slider.value);
            if (g.GetComponent<Button>() is Button button) line += button.interactable ? " button" : " button (not interactable)";
            if (g.GetComponent<Renderer>() is Renderer renderer) line += " materials " + Format(renderer.materials.Select(m => m.name).ToArray());
            if (g.GetComponent<HitBoxesScript>() is HitBoxesScript hitBoxes) line += " hitboxes " + Format(hitBoxes.hitBoxes);
            Console.WriteLine(line);
        }
    }
}
