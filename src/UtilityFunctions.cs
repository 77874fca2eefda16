/*
 * Static helpers for tolerant float, vector and angle comparisons, scene checks, and lookups that
 * log errors. Other helpers add missing components or objects, or change active state and layers.
 */
using UnityEngine;

public class UtilityFunctions
{
	public static bool IsBigger(float f1, float f2)
	{
		if (f1 > f2)
		{
			return true;
		}

		return false;
	}

	public static bool IsSmaller(float f1, float f2)
	{
		if (f1 < f2)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// The comparison is strict, so a difference exactly equal to the margin does not match.
	/// </summary>
	public static bool RoughlyEqual(float f1, float f2, float margin = 1.5f)
	{
		if (Mathf.Abs(f1 - f2) < margin)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Counts the axes that are within the margin. With the default of 3, all axes must match,
	/// while 2 lets one axis differ.
	/// </summary>
	public static bool RoughlyEqual(Vector3 v1, Vector3 v2, float margin = 1.5f, int amountOfValuesMatch = 3)
	{
		int matches = 0;
		
		if (RoughlyEqual(v1.x, v2.x, margin))
		{
			matches++;
		}
		
		if (RoughlyEqual(v1.y, v2.y, margin))
		{
			matches++;
		}
		
		if (RoughlyEqual(v1.z, v2.z, margin))
		{
			matches++;
		}
		
		if (matches >= amountOfValuesMatch)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Only the flagged axes are checked, and the first one that fails returns false.
	/// </summary>
	public static bool RoughlyEqualRotations(Vector3 v1, Vector3 v2, float margin = 45f, bool matchX = true, bool matchY = true, bool matchZ = true)
	{
		if (matchX && !RoughlyEqualRotation(v1.x, v2.x, margin))
		{
			return false;
		}
		
		if (matchY && !RoughlyEqualRotation(v1.y, v2.y, margin))
		{
			return false;
		}
		
		if (matchZ && !RoughlyEqualRotation(v1.z, v2.z, margin))
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Compares angles in degrees on a 0–360 circle by wrapping the window around f1 across 0 or
	/// 360. Example: f1 10 with a margin of 45 gives a window of 325 to 55, so 350 matches. f1 340
	/// gives 295 to 25, so 10 matches.
	/// </summary>
	public static bool RoughlyEqualRotation(float f1, float f2, float margin = 45f)
	{
		float from = f1 - margin;
		float to = f1 + margin;
		
		if (from < 0f)
		{
			from += 360f;
			
			if ((f2 >= 0f && f2 <= to) || f2 >= from)
			{
				return true;
			}
		}
		else if (to > 360f)
		{
			to -= 360f;
			
			if ((f2 >= from && f2 < 360f) || f2 <= to)
			{
				return true;
			}
		}
		else
		{
			if (f2 >= from && f2 <= to)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Any scene that is not one of the four menu, selection, customize or shop scenes counts as
	/// gameplay.
	/// </summary>
	public static bool IsInGame()
	{
		if (Application.loadedLevel != Constants.CUSTOMIZE_MENU_SCENE_NUMBER 
		    && Application.loadedLevel != Constants.LEVEL_SELECTION_SCENE_NUMBER 
		    && Application.loadedLevel != Constants.MENU_SCREEN_SCENE_NUMBER
		    && Application.loadedLevel != Constants.SHOP_SCENE_NUMBER)
		{
			return true;
		}
		
		return false;
	}

	public static GameObject SecureGameObjectFind(string name)
	{
		GameObject gameObject = GameObject.Find(name);
		
		if (gameObject == null)
		{
			Debug.LogError("The Gameobject: " + name + " was not found. It could be missing in the scene or set inactive.");
		}
		
		return gameObject;
	}
	
	/// <summary>
	/// A null parent returns null without logging anything.
	/// </summary>
	public static Transform SecureTransformFind(string name, Transform parent)
	{
		Transform theTransform = null;
		
		if (parent!= null)
		{
			theTransform = parent.Find(name);
			
			if (theTransform == null)
			{
				Debug.LogError("The transform: " + parent + " doesn't have a child named: " + name + " or the child is placed inactive.");
			}
		}
		
		return theTransform;
	}
	
	public static C GetSafeComponent<C> (GameObject parent) where C : Component
	{
		C component = parent.GetComponent<C>();
		
		if (component == null)
		{
			Debug.LogError("Expected to find component of type " + typeof(C) + " but found none", parent);
		}
		
		return component;
	}
	
	public static C ForceComponent<C> (GameObject parent) where C : Component
	{
		C component = parent.GetComponent<C>();
		
		if (component == null)
		{
			component = parent.AddComponent<C>();
		}
		
		return component;
	}
	
	/// <summary>
	/// Logs an error when the component is missing, then adds it anyway.
	/// </summary>
	public static C ForceSafeComponent<C> (GameObject parent) where C : Component
	{
		C component = GetSafeComponent<C>(parent);
		
		if (component == null)
		{
			component = parent.AddComponent<C>();
		}
		
		return component;
	}

	public static GameObject ForceGameObject(string name)
	{
		GameObject gameObject = GameObject.Find(name);
		
		if (gameObject == null)
		{
			gameObject = new GameObject();
			gameObject.name = name;
		}
		
		return gameObject;
	}

	public static void ChangeActiveState(GameObject _gameObject, bool activity)
	{
		// SetActive is called only when the state actually changes, and a null object is ignored.
		if (_gameObject != null && _gameObject.activeSelf != activity)
		{
			_gameObject.SetActive(activity);
		}
	}

	public static void SetLayerRecursively(GameObject _gameObject, int layer)
	{
		if (_gameObject == null)
		{
			return;
		}

		_gameObject.layer = layer;
		
		// Recurses through every descendant, depth first.
		foreach (Transform _transform in _gameObject.transform)
		{
			SetLayerRecursively(_transform, layer);
		}
	}
	
	public static void SetLayerRecursively(Transform _transform, int layer)
	{
		if (_transform == null)
		{
			return;
		}
		
		_transform.gameObject.layer = layer;
		
		foreach (Transform _child in _transform)
		{
			SetLayerRecursively(_child, layer);
		}
	}
}
