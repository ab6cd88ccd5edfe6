using UnityEngine;

/// <summary>
/// Base for the level's managers: Instance finds the level's T the first time it is asked and
/// keeps it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = (T) FindObjectOfType (typeof(T));
			}
			return _instance;
		}
	}
}
