/*
 * CopyHitBoxes adds a copy of originalHitBox's HitBoxesScript to copyHitBox and gives it its own
 * array of cloned hitboxes. It then points each cloned hitbox at the scene object whose name
 * matches the original hitbox's bone. ReplaceMoves only writes a fixed log message.
 */
using UnityEngine;

public class CreateNewCharacter : MonoBehaviour {

    public GameObject originalHitBox;
    public GameObject copyHitBox;

    private HitBoxesScript hitboxesOnCopy;
    private HitBoxesScript hitboxesOnOriginal;

    private string temp;
    private Transform tempTransform;

    public string newCharacterName;
    public int idCharacter;

    [HideInInspector]
    public string pathCopyFile;

    public string[] moveNames;

    public System.Collections.Generic.List<Object> objs;
	// Use this for initialization
	void Start () {
	
	}

   
	
	// Update is called once per frame
	void Update () {
        
	
	}

    

    /// <summary>
    /// Copies public fields only, by reflection, onto a newly added component of the source's
    /// runtime type; references are shared, not duplicated.
    /// </summary>
    T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy as T;
    }

    /// <summary>
    /// A new hitbox with the original's public fields, so the copy's can be repointed alone.
    /// </summary>
    HitBox CopyHitBox(HitBox original)
    {
        HitBox copy = new HitBox();
        foreach (System.Reflection.FieldInfo field in typeof(HitBox).GetFields())
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy;
    }

    public void CopyHitBoxes()
    {
        CopyComponent<HitBoxesScript>(originalHitBox.GetComponent<HitBoxesScript>(), copyHitBox);

        hitboxesOnOriginal = originalHitBox.GetComponent<HitBoxesScript>();
        hitboxesOnCopy = copyHitBox.GetComponent<HitBoxesScript>();
        // Replaces the array reference shared by the shallow component copy, so the repointing
        // below leaves the original's hitboxes untouched.
        hitboxesOnCopy.hitBoxes = new HitBox[hitboxesOnOriginal.hitBoxes.Length];

        for (int i = 0; i < hitboxesOnOriginal.hitBoxes.Length; i++)
        {
            hitboxesOnCopy.hitBoxes[i] = CopyHitBox(hitboxesOnOriginal.hitBoxes[i]);
            temp = hitboxesOnOriginal.hitBoxes[i].position.ToString();
            // Keeps the text before the last space, which is the object name without Unity's type
            // suffix: "Spine (UnityEngine.Transform)" becomes "Spine".
            temp = temp.Substring(0, temp.LastIndexOf(' '));
            tempTransform = GameObject.Find(temp).GetComponent<Transform>();
            hitboxesOnCopy.hitBoxes[i].position = tempTransform;
        }
    }

    public void ReplaceMoves()
    {
        Debug.Log("rabotaet");
    }

}
