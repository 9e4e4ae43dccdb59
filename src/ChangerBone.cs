/*
 * Edit-mode tool that clones a HitBoxesScript from one character onto another and rebinds each
 * cloned hitbox to the same-named bone in the scene. Because of ExecuteInEditMode, Update also
 * runs in the editor, so the copynow, copyListnow and domeperfect flags work as inspector buttons.
 * Each flag triggers copy, copyList or MoveInfoList, and each of those clears its flag so the job
 * runs once. Cloned hitboxes start with the original's bone references and are then repointed by a
 * name lookup.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChangerBone : MonoBehaviour {

    public GameObject original;
    public GameObject Copy;
    public GameObject[] CopyList;

    private HitBoxesScript hitboxesOnCopy;
    private HitBoxesScript hitboxesOnOriginal;

    public bool copynow = false;
    public bool copyListnow = false;
    public bool domeperfect = false;

    private string temp;

    public string[] files;
    public Object[] obj;
    public MoveInfo[] moveInfo;
    private Transform tempTransform;


	// Use this for initialization
	void Start () {
	
	}
	
	
    /// <summary>
    /// Adds a new component of the source's runtime type and copies its public fields by
    /// reflection; the copy is shallow, so reference fields such as arrays end up shared with the
    /// source.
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

    public void copy()
    {
        CopyComponent<HitBoxesScript>(original.GetComponent<HitBoxesScript>(), Copy);

        copynow = false;
        hitboxesOnOriginal = original.GetComponent<HitBoxesScript>();
        hitboxesOnCopy = Copy.GetComponent<HitBoxesScript>();
        // A fresh array, because the shallow component copy left both scripts sharing the
        // original's hitbox array.
        hitboxesOnCopy.hitBoxes = new HitBox[hitboxesOnOriginal.hitBoxes.Length];

        for (int i = 0; i < hitboxesOnOriginal.hitBoxes.Length; i++)
        {
            hitboxesOnCopy.hitBoxes[i] = CopyHitBox(hitboxesOnOriginal.hitBoxes[i]);
            temp = hitboxesOnOriginal.hitBoxes[i].position.ToString();
            // Unity's object text is the name followed by the type in brackets, so cutting at the
            // last space leaves the name: "Left Hand (UnityEngine.Transform)" gives "Left Hand".
            temp = temp.Substring(0, temp.LastIndexOf(' '));
            tempTransform = GameObject.Find(temp).GetComponent<Transform>();
            hitboxesOnCopy.hitBoxes[i].position = tempTransform;

        }

    }

    public void copyList()
    {
        copyListnow = false; 

        for (int i = 0; i < CopyList.Length; i++)
        {
            // Among the list entries only the current one is left active, so GameObject.Find,
            // which searches active objects, cannot match bones of the previous entry; the last
            // entry stays active afterwards.
            CopyList[i].SetActive(true);
            if (i > 0)
                CopyList[i - 1].SetActive(false);

            Copy = CopyList[i];

            CopyComponent<HitBoxesScript>(original.GetComponent<HitBoxesScript>(), Copy);

            
            hitboxesOnOriginal = original.GetComponent<HitBoxesScript>();
            hitboxesOnCopy = Copy.GetComponent<HitBoxesScript>();
            hitboxesOnCopy.hitBoxes = new HitBox[hitboxesOnOriginal.hitBoxes.Length];

            for (int x = 0; x < hitboxesOnOriginal.hitBoxes.Length; x++)
            {
                hitboxesOnCopy.hitBoxes[x] = CopyHitBox(hitboxesOnOriginal.hitBoxes[x]);
                temp = hitboxesOnOriginal.hitBoxes[x].position.ToString();
                temp = temp.Substring(0, temp.LastIndexOf(' '));
                tempTransform = GameObject.Find(temp).GetComponent<Transform>();
                hitboxesOnCopy.hitBoxes[x].position = tempTransform;

            }
            
        }

    }

    public void MoveInfoList()
    {
        moveInfo = new MoveInfo[obj.Length];
        for (int i = 0; i < obj.Length; i++)
		{
            // Entries that are not MoveInfo become null, which keeps indexes aligned with obj.
            moveInfo[i] = obj[i] as MoveInfo;
		}
        domeperfect = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (copynow)
            copy();
        if (copyListnow)
            copyList();
        if (domeperfect)
            MoveInfoList();
        
	}
}
