/*
 * Supplies one shared instance of T. Instance first finds an existing T in the scene, and if there
 * is none it creates a new object named after the type that holds one. Awake keeps the first copy
 * alive across scene loads and destroys later duplicates.
 */
using UnityEngine;

public class GenericSingletonClass<T> : MonoBehaviour where T: Component {
    private static T instance;
 
    public static T Instance {
        get {
            if (instance == null){
                instance = FindObjectOfType<T>();
                if (instance == null){
                    GameObject obj = new GameObject();
                    obj.name = typeof(T).Name;
                    instance = obj.AddComponent<T>();
                }
            }
        return instance;
        }
    }
 
    public virtual void Awake (){
        if (instance == null || instance == this){
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else {
            // A duplicate destroys its whole game object, not just this component.
            Destroy(gameObject);
        }
    }
}
