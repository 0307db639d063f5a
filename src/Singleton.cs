/*
 * Gives each component type one shared instance, found or created on first access. Instance checks
 * its cache, then searches the scene, then creates a new GameObject named after the type. In the
 * editor outside play mode, it destroys what it got and returns null. exists reads only the cache
 * and never searches or creates.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    /// <summary>
    /// 获取这个类的唯一实例.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }

            if (instance == null)
            {
                GameObject obj = new GameObject(typeof(T).ToString());
                instance = obj.AddComponent<T>();
            }

            if(Application.isEditor && !Application.isPlaying)
            {
                Destroy (instance);
                instance = null;
            }

            return instance;
        }
    }

    protected void RemoveInstance()
    {
        Destroy(instance);
        instance = null;
    }

    public static bool exists {
        get { return instance != null; }
        set { }
    }
}
