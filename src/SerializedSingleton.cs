using UnityEngine;
using Sirenix.OdinInspector;

//A system that allows you to access a single instance of a script from any other script.

public abstract class SerializedSingleton<T> : SerializedMonoBehaviour where T : Component {
    private static T instance;

    /// <summary>
    /// Falls back to the first object found in the scene, then creates a new object, so this never
    /// returns null.
    /// </summary>
    public static T Instance { get {
            if(instance == null) {
                instance = FindObjectOfType<T>();
                
                if(instance == null) {
                    GameObject obj = new();

                    obj.name = typeof(T).Name;
                    instance = obj.AddComponent<T>();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Unlike Singleton, a second copy is not destroyed here. It stays alive and Instance keeps
    /// pointing at the first copy.
    /// </summary>
    protected virtual void Awake() {
        if(instance == null) {
            instance = this as T;
        }
    }
}
