/*
 * Gives lazy access to one T per closed type. Instance returns the cached T if there is one,
 * otherwise the first T found in the scene. Failing both, it creates a GameObject named after T
 * and adds a new T to it.
 */
using UnityEngine;

public class Singleton<T> : MRMonoBehavior  where T : MRMonoBehavior
{
	// properties
	// ------------------------------
    static protected T instance = null;
    public static T Instance
    {
        get {
            if (null == instance) 
			{
                instance = (T) FindObjectOfType(typeof(T));
			}
            
			if (null == instance) 
			{
                // there's no instance yet, create a new one
                GameObject obj = new GameObject(typeof(T).Name);
                instance = obj.AddComponent(typeof(T)) as T;
            }
            
			return instance;
        }
    } // Instance
		
}
