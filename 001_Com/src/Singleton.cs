using UnityEngine;

/// <summary>
/// Base of the scene managers: instance is the scene object of type T, looked up on first access
/// and cached; it is null while none exists and is never created here.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}
}
