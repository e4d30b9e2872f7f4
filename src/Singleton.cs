/*
 * Lazily finds and caches the scene's T object for Instance, and searches again after a destroyed
 * instance compares as null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;

    private static void FindInstance()
    {
        _instance = FindObjectOfType(
            typeof(T)) as T;
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                FindInstance();
            }
            return _instance;
        }
    }
}
