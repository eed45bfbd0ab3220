using UnityEngine;

//A system that allows you to access a single instance of a script from any other script.

public abstract class Singleton<T> : MonoBehaviour where T : Component {
    private static T instance;

    /// <summary>
    /// Returns the existing instance, else the first one in the scene, else a newly created object
    /// named after T.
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
    /// Any later copy destroys its whole GameObject, including other components on it.
    /// </summary>
    protected virtual void Awake() {
        if(instance == null) {
            instance = this as T;
        }else if(instance != this as T){
            Destroy(gameObject);
        }
    }
}
