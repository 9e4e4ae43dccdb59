// Stand-in for the UFE fighting engine, written from what src/ calls of it. It does not fight:
// the host sets the fighters' life points when it ends a fight.
using UnityEngine;

public static class UFE
{
    public static void PauseGame(bool pause) { Debug.Log("UFE: game " + (pause ? "paused" : "resumed")); }
    public static void EndGame() { Debug.Log("UFE: game ended"); }
    public static ControlsScript GetPlayer1() { return Object.FindObjectsOfType<ControlsScript>()[0]; }
    public static ControlsScript GetPlayer2() { return Object.FindObjectsOfType<ControlsScript>()[1]; }
}

public class ControlsScript : MonoBehaviour
{
    public float currentLifePoints;
}

public class HitBox
{
    public Transform position;
}

public class HitBoxesScript : MonoBehaviour
{
    public HitBox[] hitBoxes;
}

public class MoveInfo : ScriptableObject { }

public class InputEvents { }

public class InputReferences
{
    public string inputButtonName;
}

public class AbstractInputController : MonoBehaviour
{
    // Prints the button it was handed.
    public void ReadInput(InputReferences inputReference) { Debug.Log("UFE input: " + inputReference.inputButtonName); }
}
