/*
 * Gives a view controller subclass T a static instance found as the first scene object of type T
 * on first access, then cached.
 */
using UnityEngine;

public class UIViewSingleton<T> : UIViewController where T : UIViewController {
	protected static T _instance;

    private static object _lock = new object();
     public static T instance {  
         get {
             lock(_lock)  {
                 if (_instance == null)  {
                    // Searched again whenever the cache reads as null.
                    _instance = (T) FindObjectOfType(typeof(T));
                }
                 return _instance;
             }
         }
     }
}
