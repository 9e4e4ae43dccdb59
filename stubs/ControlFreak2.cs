// Stand-in for ControlFreak2's touch input rig: the fight scene's object that holds the touch controls.
namespace ControlFreak2
{
    public class InputRig : UnityEngine.MonoBehaviour { }
}
