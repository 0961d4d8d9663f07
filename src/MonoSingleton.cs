/*
 * Base of a component that a scene holds once. The first use of `instance` finds it among the
 * scene's objects, or makes an object for it, and runs its Init once before handing it out.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_Instance;

    private bool initialized;

    public static T instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
                if (m_Instance == null)
                {
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                m_Instance.InitOnce();
            }
            return m_Instance;
        }
    }

    private void InitOnce()
    {
        if (initialized)
            return;
        initialized = true;
        Init();
    }

    protected virtual void Init()
    {
    }
}
