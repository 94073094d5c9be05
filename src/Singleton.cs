/*
 * Gives each subclass a static Instance that finds the first loaded object of type T on first use
 * and caches it, or returns null if none is found.
 */
using UnityEngine;

//Abstract Singleton Base Class
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
}
