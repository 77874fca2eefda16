using UnityEngine;

/// <summary>
/// While enabled, a finger dragging sideways orbits this transform about the vertical axis.
/// </summary>
public class TouchCameraOrbit : MonoBehaviour
{
	public float DegreesPerPixel = 0.2f;

	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Moved)
			{
				transform.Rotate(Vector3.up, touch.deltaPosition.x * DegreesPerPixel, Space.World);
			}
		}
	}
}
