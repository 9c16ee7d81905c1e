/*
 * Base for MonoBehaviour singletons: the first instance of T to wake becomes the shared instance,
 * survives scene loads and runs Init, while later copies remove themselves. Instance looks up an
 * existing object of type T on first use and returns null when the scene has none, because it
 * never creates one.
 */
using UnityEngine;
//-------------------------------------------------------
public abstract class Singleton<T> : MonoBehaviour
        where T : Singleton<T>
{
    //-------------------------------------------------------
    private static T m_Instance;
    //-------------------------------------------------------
    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // FindObjectOfType only searches loaded objects, so the lookup fails if no such
                // component is in the scene yet.
                m_Instance = FindObjectOfType(typeof(T)) as T;

                if (m_Instance == null)
                {
                    Debug.Log("Nothing" + typeof(T).ToString());
                    return null;
                }
            }

            return m_Instance;
        }
    }
    //-------------------------------------------------------
    protected Singleton() { }
    //-------------------------------------------------------
    public virtual void Init() { }
    //-------------------------------------------------------
    private void Awake()
    {
        // The instance can already equal this when the Instance getter found this object before
        // its own Awake ran, and it must still be set up.
        if (m_Instance == null || m_Instance == this)
        {
            m_Instance = this as T;
            DontDestroyOnLoad(m_Instance);

            m_Instance.Init();
        }
        else
        {
            // Destroy(this) removes only the duplicate component, not its GameObject.
            if (Instance != this)
                Destroy(this);
        }
    }

    //-------------------------------------------------------
    private void OnApplicationQuit()
    {
        // Clearing the static on quit stops it from pointing at a destroyed object.
        m_Instance = null;
    }
}
