using UnityEngine;

/// <summary>
/// Instance is the scene's one T, found even before its own Awake ran or while its object is
/// inactive; a scene without one gets it on a new GameObject.
/// </summary>
public class ZSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>(true);
            }

            if (s_instance == null)
            {
                s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return s_instance;
        }
    }
}
