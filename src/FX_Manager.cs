/*
 * Pools particle effects by tag. Prefabs in Prefab_List_FX are instantiated on demand, placed,
 * activated and tracked in Prefab_Active_FX. In each LateUpdate, a tracked system that has stopped
 * playing is silenced, deactivated and moved to Prefab_Storage_FX. The next request with the same
 * tag is served from storage before a new instance is made.
 */
using UnityEngine;
using System.Collections.Generic;

  public class FX_Manager : MonoBehaviour {
    public List<ParticleSystem> Prefab_List_FX;
    public List<ParticleSystem> Prefab_Storage_FX;
    public List<ParticleSystem> Prefab_Active_FX;

	  private void Start () {
      // Warm-up effects play once at y -2000, out of view, and are moved into storage when they
      // stop.
      FX_PreLoad(20, "FX_Pickup");
      FX_PreLoad(20, "FX_ToPaper_Blue");
      FX_PreLoad(5, "FX_HitWall");
	}

    public void FX_PreLoad(int number, string tag) {
      for (int i = 0; i < number; i++) {
        FX_Placement(tag, new Vector3(0f,-2000f,0f));
      }
    }

    public GameObject FX_Placement(string Tag, Vector3 pos) {
      GameObject particleEffect = FX_GetFX(Tag);

      // An unknown tag logs a message and returns null, and nothing is tracked.
      if (particleEffect == null) { print("Cant find FX with tag: " + Tag); return null; }
      Prefab_Active_FX.Add(particleEffect.GetComponent<ParticleSystem>());
      particleEffect.transform.position = pos;
      particleEffect.SetActive(true);
      particleEffect.GetComponent<ParticleSystem>().enableEmission = true;
      return particleEffect;
    }

    public void FX_Collect(Vector3 pos, string _amount) {
      GameObject particleEffect = FX_GetFX("FX_Pickup"); // Start from this when item is picked up
      ParticleSystem _ps = particleEffect.GetComponent<ParticleSystem>();
      Prefab_Active_FX.Add(_ps);
      particleEffect.transform.position = pos;
      particleEffect.SetActive(true);
      _ps.enableEmission = true;
      // DontRequireReceiver lets this call pass silently when the effect has no SetAmount handler.
      particleEffect.SendMessage("SetAmount", _amount, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Storage is searched first, and the first match is removed and reused. Otherwise the first
    /// prefab with a matching tag is instantiated, and null is returned if no tag matches.
    /// </summary>
    private GameObject FX_GetFX(string tag) {
      if (Prefab_Storage_FX.Count > 0) {
        for (int i = 0; i < Prefab_Storage_FX.Count; i++) {
          if (Prefab_Storage_FX[i].CompareTag(tag)) {
            GameObject returnObject = Prefab_Storage_FX[i].gameObject;
            Prefab_Storage_FX.RemoveAt(i);
            return returnObject;
          }
        }
      }

      for (int i = 0; i < Prefab_List_FX.Count; i++) {
        if (Prefab_List_FX[i].CompareTag(tag)) {
          GameObject returnObject = Instantiate(Prefab_List_FX[i].gameObject);
          if (returnObject) { return returnObject; }
          return null;
        }
      }
      return null;
    }

    private void FX_StoreFX(GameObject FX) {
      FX.GetComponent<ParticleSystem>().enableEmission = false;
      Prefab_Active_FX.Remove(FX.GetComponent<ParticleSystem>());
      Prefab_Storage_FX.Add(FX.GetComponent<ParticleSystem>());
      FX.SetActive(false);
    }

    private void LateUpdate() {
      if (Prefab_Active_FX.Count > 0) {
        Check_FXs();
      }
    }

    private void Check_FXs() {
      // Walks backwards because FX_StoreFX removes the current entry from this list.
      for (int i = Prefab_Active_FX.Count - 1; i >= 0; i--) {
        if (!Prefab_Active_FX[i].isPlaying) {
          FX_StoreFX(Prefab_Active_FX[i].gameObject);
        }
      }
    }
  }
