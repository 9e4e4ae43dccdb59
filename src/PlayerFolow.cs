/*
 * Keeps this object under a named player, matching its x and z each frame at a floor height
 * measured once at start; a lazy static Instance finds the scene's copy.
 */
using UnityEngine;

public class PlayerFolow : MonoBehaviour
{
		private static PlayerFolow _instance;
		public static PlayerFolow Instance
		{
				get
				{
						if (_instance == null)
						{
								_instance = GameObject.FindObjectOfType<PlayerFolow>();
						}

						return _instance;
				}
		}
		public GameObject Player;
		public string pName; //the name of the fighter's prefab, such as Zangief.
		public float floor;
        public MeshRenderer Render;

		void Start ()
		{
				Player = GameObject.Find (pName);
				RaycastHit hit;
				// If the downward ray hits nothing, floor keeps its Inspector value.
				if(Physics.Raycast(transform.position, Vector3.down, out hit)){
					floor = hit.point.y;
				}
                Render = GetComponent<MeshRenderer>();
        }
	
		// Update is called once per frame
		void Update ()
		{
				// Height stays at floor, so the player's vertical movement is ignored.
				transform.position = new Vector3 (Player.transform.position.x, floor, Player.transform.position.z);
		}
}
