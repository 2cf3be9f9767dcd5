/*
 * Gives each manager type T one shared instance, made on first read and kept across scene loads.
 */
using UnityEngine;

// A persistent manager: the first read of instance creates a GameObject holding T.
public class SingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T gInstance = null;

    //-------------------------------------------------------------------
    public static T instance
    {
        get
        {
            // Unity's null check also matches a destroyed instance, so a read after destruction
            // builds a new one.
            if (gInstance == null)
            {
                GameObject kObject = new GameObject(typeof(T).Name);
                // The object starts inactive, so T's Awake waits until gInstance is set. Code in
                // Awake that reads instance then gets this object rather than making a second one.
                kObject.SetActive(false);
                gInstance = kObject.AddComponent<T>();
                DontDestroyOnLoad(kObject);
                kObject.SetActive(true);
            }
            return gInstance;
        }
    }

    //-------------------------------------------------------------------
    public virtual void OnApplicationFocus(bool _FocusStatus)
    {
    }

    //-------------------------------------------------------------------
    public virtual void OnApplicationPause(bool _PauseStatus)
    {
    }

    //-------------------------------------------------------------------
    public virtual void OnApplicationQuit()
    {
    }
}
