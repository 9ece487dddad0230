/*
 * Gives one shared instance of component T: the first read of Instance finds one in the scene or,
 * failing that, adds T to a new DontSave GameObject.
 */
using UnityEngine;

namespace Ferr
{
    public abstract class Singleton<T> : MonoBehaviour where T : Component
    {
        private static T mInstance;

        public static T Instance
        {
            get
            {
                // Unity reports a destroyed component as null, so a destroyed cached instance
                // leads to a fresh search.
                if (mInstance == null)
                {
                    mInstance = FindObjectOfType<T>();
                    if (mInstance == null)
                    {
                        GameObject go = new GameObject("_" + typeof(T).Name);
                        mInstance = go.AddComponent<T>();
                        go.hideFlags = HideFlags.DontSave;
                    }
                }

                return mInstance;
            }
        }

        public static bool Instantiated
        {
            get { return mInstance != null; }
        }

    }
}
