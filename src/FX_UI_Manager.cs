/*
 * Pools particle effects by tag. FX_GetFX first reuses a stored system with a matching tag and
 * removes it from storage; otherwise it instantiates the first prefab in Prefab_List_FX with that
 * tag. FX_Placement and FX_GetObject add the result to the active list and activate it. Each
 * LateUpdate, Check_FXs moves systems that have stopped playing back to storage, disabled and with
 * emission off. FX_PreLoad fills the pool by placing effects at the origin, and these return to
 * storage once they stop.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FX_UI_Manager : MonoBehaviour {

	public List<ParticleSystem> Prefab_List_FX;
	public List<ParticleSystem> Prefab_Storage_FX;
	public List<ParticleSystem> Prefab_Active_FX;

	public void FX_PreLoad(int number ,string tag){
		for (int i = 0; i < number; i++)
		{
			FX_Placement(tag , new Vector3(0,0,0));
		}
	}

	public void FX_Placement(string Tag , Vector3 pos){
		GameObject go = FX_GetFX(Tag);          
		Prefab_Active_FX.Add(go.GetComponent<ParticleSystem>());
		go.transform.position = pos;   
		go.SetActive(true);
		go.GetComponent<ParticleSystem>().enableEmission = true;
	}

	public GameObject FX_GetObject(string Tag){
		GameObject go = FX_GetFX(Tag);          
		Prefab_Active_FX.Add(go.GetComponent<ParticleSystem>());
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// Returns null when neither storage nor the prefab list holds the tag.
	/// </summary>
	GameObject FX_GetFX(string tag){
		GameObject element = null;
		
		if(Prefab_Storage_FX.Count > 0){
				for (int i = 0; i < Prefab_Storage_FX.Count; i++)
				{
					if(Prefab_Storage_FX[i].CompareTag(tag)){
						GameObject go = Prefab_Storage_FX[i].gameObject;
						Prefab_Storage_FX.RemoveAt(i);
						return go;
					}
				}
			}

			for (int i = 0; i < Prefab_List_FX.Count; i++)
			{
				if(Prefab_List_FX[i].CompareTag(tag)){
					element = Instantiate(Prefab_List_FX[i].gameObject);
					if(element){
						return element;
					}else{
						return null;
					}
				}
			}
			
			return null;
	}

	/// <summary>
	/// Stored systems keep their last position. FX_Placement sets a new position on reuse, while
	/// FX_GetObject leaves that to the caller.
	/// </summary>
	void FX_StoreFX(GameObject FX){
		FX.GetComponent<ParticleSystem>().enableEmission = false;
		Prefab_Active_FX.Remove(FX.GetComponent<ParticleSystem>());
		Prefab_Storage_FX.Add(FX.GetComponent<ParticleSystem>());
		FX.SetActive(false);
	}

	void Check_FXs(){
		for (int i = 0; i < Prefab_Active_FX.Count; i++)
		{
			if(!Prefab_Active_FX[i].isPlaying){
				FX_StoreFX(Prefab_Active_FX[i].gameObject);
			}
		}
	}

	void LateUpdate(){
		if(Prefab_Active_FX.Count > 0){
			Check_FXs();
		}
	}
}
