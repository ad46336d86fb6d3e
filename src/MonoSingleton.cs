/*
 * Gives each derived MonoBehaviour a static Instance, which is either found in the scene on first
 * access or registered in Awake. Init is called once each time the reference is assigned. Quitting
 * clears the reference, so a later access searches the scene again.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;

                if (m_Instance == null)
                {
                    Debug.LogError("No instance of " + typeof(T));
                    return null;
                }

                m_Instance.Init();
            }

            return m_Instance;
        }
    }

    public virtual void Awake()
    {
        // A second instance's Awake leaves the registered one in place and skips Init.
        if (m_Instance == null)
        {
            m_Instance = this as T;
            m_Instance.Init();
        }
    }

    public virtual void Init()
    {

    }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }
}
