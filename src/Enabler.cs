/*
 * When a collider tagged EnableTrigger enters, activates the game object of the parent PoolObject
 * found in Awake, then every object listed in ToEnable.
 */
using UnityEngine;

public class Enabler : MonoBehaviour {
    private PoolObject objectOwner;
    public GameObject[] ToEnable;

    void Awake(){
        objectOwner = GetComponentInParent<PoolObject>();
    }
    void OnTriggerEnter2D(Collider2D other){
        if(other.CompareTag("EnableTrigger")){
            objectOwner.gameObject.SetActive(true);
            if(ToEnable.Length > 0){
                for (int i = 0;i<ToEnable.Length;i++){
                    ToEnable[i].SetActive(true);
                }
            }
        }
    }

}
