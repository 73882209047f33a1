using UnityEngine;

public class ASingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance;

	protected virtual void Awake()
	{
		// A duplicate goes at once, so the caller's `this != null` after base.Awake() sees it gone.
		if (Instance != null && Instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}

		Instance = this as T;
	}
}
