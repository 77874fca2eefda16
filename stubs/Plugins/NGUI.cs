// Stand-ins for the NGUI plug-in's widgets: MonoBehaviours with just the members the scripts use.
// Nothing is drawn. Not the real plug-in.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;

	/// <summary>
	/// The widget's middle in world space: its position, as the stand-in places widgets by centre.
	/// </summary>
	public Vector3 worldCenter { get { return transform.position; } }
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UITexture : UIWidget
{
	public Material material;
	public Shader shader;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
