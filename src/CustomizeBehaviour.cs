using UnityEngine;

/// <summary>
/// A controller class responsible for the behaviour of the Customization showcase of the game áll cars, its customizations 
/// </summary>
public class CustomizeBehaviour : MonoBehaviour
{
	[SerializeField]
	private MeshRenderer body;
	[SerializeField]
	private MeshRenderer[] wheels;
	[SerializeField]
	private TextMesh[] licenseTexts;
	public GameObject RoofAccesory;

	#region Variables

	//Material numbers
	[SerializeField]
	private int bodyMaterialNumber = 1;
	[SerializeField]
	private int glassMaterialNumber = 1;

	/// <summary>
	/// Gets the car's body mesh renderer.
	/// </summary>
	/// <value>Body.</value>
	public MeshRenderer Body
	{
		get { return body; }
	}

	/// <summary>
	/// Gets the car's wheels' mesh renderers.
	/// </summary>
	/// <value>The wheels.</value>
	public MeshRenderer[] Wheels
	{
		get { return wheels; }
	}

	/// <summary>
	/// Gets the body material number.
	/// </summary>
	/// <value>The body material number.</value>
	public int BodyMaterialNumber
	{
		get { return bodyMaterialNumber; }
	}

	/// <summary>
	/// Gets the glass material number.
	/// </summary>
	/// <value>The glass material number.</value>
	public int GlassMaterialNumber
	{
		get { return glassMaterialNumber; }
	}

	/// <summary>
	/// Gets the license plate texts on the car.
	/// </summary>
	/// <value>The license texts.</value>
	public TextMesh[] LicenseTexts
	{
		get { return licenseTexts; }
	}

	#endregion
}
