using UnityEngine;

/// <summary>
/// Renders the surroundings into a cubemap from this object's position and sets it on its
/// renderer's material as the reflection.
/// </summary>
public class RenderCubemapReflection : MonoBehaviour
{
	[SerializeField] private int cubemapSize = 128;

	private Cubemap cubemap;

	public void Regenerate()
	{
		GameObject cameraObject = new GameObject("CubemapCamera");
		cameraObject.transform.position = transform.position;
		Camera cubemapCamera = cameraObject.AddComponent<Camera>();

		if (cubemap == null)
		{
			cubemap = new Cubemap(cubemapSize, TextureFormat.ARGB32, false);
		}
		cubemapCamera.RenderToCubemap(cubemap);
		renderer.material.SetTexture("_Cube", cubemap);

		DestroyImmediate(cameraObject);
	}
}
