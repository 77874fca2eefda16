/*
 * Gives each subclass S a single live component that persists across scene loads. It creates that
 * component on first access when none exists and destroys any later duplicate in Awake.
 */
using UnityEngine;

public class Singleton<S> : MonoBehaviour where S : Singleton<S>
{
	private static S instance;
	private static string singletonName = string.Empty;
	
	public static S Instance
	{
		get
		{
			if (instance == null)
			{
				// AddComponent runs Awake at once, so the new component registers itself and
				// records its object's name.
				MakeSingleton();
			}
			
			return instance;
		}
	}
	
	public static string SingletonName
	{
		get
		{
			return singletonName;
		}
	}

	protected virtual void Awake()
	{
		// A different object already holding S under the recorded name wins, and this one is
		// destroyed.
		GameObject copyObject = GameObject.Find(singletonName);

		if (copyObject != null)
		{
			if (copyObject != gameObject)
			{
				if (copyObject.GetComponent<S>() != null)
				{
					DestroyImmediate(gameObject);
					return;
				}
			}
		}
		
		if (instance != null && instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		
		instance = this as S;
		singletonName = gameObject.name;
		// The root object is kept across scene loads, so the component's whole hierarchy survives
		// with it.
		DontDestroyOnLoad(transform.root.gameObject);
	}
	
	private static void MakeSingleton()
	{
		GameObject newObject = new GameObject();
		
		if (singletonName == string.Empty)
		{
			// Falls back to the type name when no instance has recorded its object's name.
			singletonName = typeof(S).ToString();
		}
		
		newObject.name = singletonName;
		instance = newObject.AddComponent<S>();
	}
}
