// Stand-ins for Unity's immediate GUI: GUI.matrix, DrawTexture (kept, not drawn),
// GUIUtility.RotateAroundPivot and GUITexture.HitTest. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static Matrix4x4 current = Matrix4x4.identity;
		public static Matrix4x4 matrix { get { return current; } set { current = value; } }

		/// <summary>
		/// The last texture drawn, where and with which matrix.
		/// </summary>
		public static Texture lastTexture { get; private set; }
		public static Rect lastRect { get; private set; }
		public static Matrix4x4 lastMatrix { get; private set; }

		public static void DrawTexture(Rect position, Texture image)
		{
			lastTexture = image;
			lastRect = position;
			lastMatrix = current;
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Turns the GUI matrix by the angle about the pivot point.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	/// <summary>
	/// A screen-space picture: its rectangle is pixelInset moved by the transform's x and y taken as
	/// a fraction of the screen.
	/// </summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.gray;

		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(pixelInset.x + p.x * Screen.width, pixelInset.y + p.y * Screen.height, pixelInset.width, pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
	}
}
