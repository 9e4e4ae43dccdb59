/*
 * Dresses a fighter model with materials from one shared palette, indexed by choices held in
 * GlobalStack. A player uses separate bondage, gloves, kimono and pants indices, while a bot uses
 * selectenemycustom for all of them. In both cases the belt slot uses GlobalStack.beltlevel.
 */
using UnityEngine;


public class PlayerMesh : MonoBehaviour {
	public Material[] materials;
	public Renderer personsMeshKimono;
	public Renderer personsMeshBondage;
	public Renderer personsMeshGloves;
	public Renderer personsMeshPants;
	public Renderer personsMeshBelt;
	
	/// <summary>
	/// Picks the slot layout of the kimono renderer: true puts kimono, pants and belt in slots 2, 3
	/// and 0, and false puts them in 1, 3 and 2.
	/// </summary>
	public bool gender;
	
	public void StartGenerate(bool isbot){
		if(!isbot){
			personsMeshBondage.material = materials[GlobalStack.selectbondage];
			personsMeshGloves.material = materials[GlobalStack.selectgloves];
			if(gender)
			{
				// Renderer.materials hands back a copy, so the edited array must be assigned back
				// to take effect.
				Material[] tmpMater = personsMeshKimono.materials;
				tmpMater[2] = materials[GlobalStack.selectkimono];
				tmpMater[3] = materials[GlobalStack.selectpants];
				tmpMater[0] = materials[GlobalStack.beltlevel];
				personsMeshKimono.materials = tmpMater;
			} else {
				Material[] tmpMater = personsMeshKimono.materials;
				tmpMater[1] = materials[GlobalStack.selectkimono];
				tmpMater[3] = materials[GlobalStack.selectpants];
				tmpMater[2] = materials[GlobalStack.beltlevel];
				personsMeshKimono.materials = tmpMater;
			}
			
		}else{
			personsMeshBondage.material = materials[GlobalStack.selectenemycustom];
			personsMeshGloves.material = materials[GlobalStack.selectenemycustom];
			
			if(gender)
			{
				Material[] tmpMater = personsMeshKimono.materials;
				tmpMater[2] = materials[GlobalStack.selectenemycustom];
				tmpMater[3] = materials[GlobalStack.selectenemycustom];
				tmpMater[0] = materials[GlobalStack.beltlevel];
				personsMeshKimono.materials = tmpMater;
			} else {
				Material[] tmpMater = personsMeshKimono.materials;
				tmpMater[1] = materials[GlobalStack.selectenemycustom];
				tmpMater[3] = materials[GlobalStack.selectenemycustom];
				tmpMater[2] = materials[GlobalStack.beltlevel];
				personsMeshKimono.materials = tmpMater;
			}
			
			
		}
		
	}
	
	void Update () {
	
	}
}
