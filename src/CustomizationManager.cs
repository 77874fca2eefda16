using System;
using UnityEngine;

/// <summary>
/// A manager class responsible for Car customizations, open shop and unlocking new items.
/// </summary>
public class CustomizationManager : Singleton<CustomizationManager>
{
	/// <summary>
	/// LicenPlateText has no branch in UnlockItem or CheckIfUnlocked, so passing it unlocks nothing
	/// and counts zero bought items.
	/// </summary>
	public enum TypeOfCustomization { None, Car, Paint, Decal, RoofAccesory, Wheels, Wheels_Color, Glass, Neon, LicensePlate, LicenPlateText };

	private CarCustomization currentCar = null;
	//Car data
	[SerializeField]
	private CarCustomization[] carData;
	/// <summary>
	/// Starts below zero so the first read of CarDataLength caches carData.Length; any negative
	/// value means "not cached yet".
	/// </summary>
	private int carDataLength = -5;

	//Material textures
	private Texture standardTexture;

	// Next customization menu after unlocking items
	[HideInInspector]
	public TypeOfCustomization nextCustomizationMenu = TypeOfCustomization.None;

	#region Selected Items

	[HideInInspector]
	public int SelectedCar = 0;
	[HideInInspector]
	public int SelectedPaint = 0;
	[HideInInspector]
	public int SelectedDecals = 0;
	[HideInInspector]
	public int SelectedRoofAccesory = 0;
	[HideInInspector]
	public int SelectedWheels = 0;
	[HideInInspector]
	public int SelectedWheelsColor = 0;
	[HideInInspector]
	public int SelectedGlass = 0;
	[HideInInspector]
	public int SelectedNeon = 0;
	public bool CustomLicensePlate = false;

	/// <summary>
	/// The original values hold the last selection that CheckCorrect found bought, and
	/// BackToOriginal restores them after a preview of unbought items.
	/// </summary>
	private int originalSelectedCar = 0;
	private int originalSelectedPaint = 0;
	private int originalSelectedDecals = 0;
	private int originalSelectedWheels = 0;
	private int originalSelectedWheelsColor = 0;
	private int originalSelectedGlass = 0;
	private int originalSelectedNeon = 0;
	private int originalSelectedRoofAccesory = 0;
	[HideInInspector]
	public string LicensePlateText = "Zenmerex";

	#endregion
	#region Unlocked items

	/// <summary>
	/// Each bought array holds one flag per index of its item type; an index into it must be below
	/// the matching Constants amount.
	/// </summary>
	private bool[] bought_Cars = new bool[Constants.CARS_AVAILABLE_AMOUNT];
	private bool[] bought_Paint = new bool[Constants.PAINT_AVAILABLE_AMOUNT];
	private bool[] bought_Decal = new bool[Constants.DECAL_AVAILABLE_AMOUNT];
	private bool[] bought_Roof_Accesory = new bool[Constants.ROOF_ACCESORY_AMOUNT];
	private bool[] bought_Wheels = new bool[Constants.WHEELS_AVAILABLE_AMOUNT];
	private bool[] bought_Wheels_Color = new bool[Constants.WHEELS_COLOR_AVAILABLE_AMOUNT];
	private bool[] bought_Glass = new bool[Constants.GLASS_AVAILABLE_AMOUNT];
	private bool[] bought_Neon = new bool[Constants.NEON_AVAILABLE_AMOUNT];

	#endregion

	#region Variables

	/// <summary>
	/// Gets the current car in use.
	/// </summary>
	/// <value>The current car.</value>
	public CarCustomization CurrentCar
	{
		get { return currentCar; }
	}

	/// <summary>
	/// Gets the car data.
	/// </summary>
	/// <value>Car datas.</value>
	public CarCustomization[] CarData
	{
		get { return carData; }
	}

	/// <summary>
	/// Gets the length of the car data.
	/// </summary>
	/// <value>The length of the car data.</value>
	public int CarDataLength
	{
		get
		{
			// The length is cached once, so replacing carData after the first read leaves this
			// value stale.
			if (carDataLength < 0) carDataLength = carData.Length;
			return carDataLength;
		}
	}

    /// <summary>
    /// Gets the original selected car which is bought.
    /// </summary>
    /// <value>The original selected car.</value>
    public int OriginalSelectedCar
    {
        get { return originalSelectedCar; }
    }


	/// <summary>
	/// Gets the original selected paint which is bought.
	/// </summary>
	/// <value>The original selected paint.</value>
	public int OriginalSelectedPaint
	{
		get { return originalSelectedPaint; }
	}

	/// <summary>
	/// Gets the index of the original selected decals which is bought.
	/// </summary>
	/// <value>The original selected decals.</value>
	public int OriginalSelectedDecals
	{
		get { return originalSelectedDecals; }
	}

	/// <summary>
	/// Gets the original selected wheels which is bought.
	/// </summary>
	/// <value>The original selected wheels.</value>
	public int OriginalSelectedWheels
	{
		get { return originalSelectedWheels; }
	}

	/// <summary>
	/// Gets the index of the original selected wheels color which is bought.
	/// </summary>
	/// <value>The index of the original selected wheels color.</value>
	public int OriginalSelectedWheelsColor
	{
		get { return originalSelectedWheelsColor; }
	}

	/// <summary>
	/// Gets the original selected glass which is bought.
	/// </summary>
	/// <value>The original selected glass.</value>
	public int OriginalSelectedGlass
	{
		get { return originalSelectedGlass; }
	}

	/// <summary>
	/// Gets the index of the original selected neon which is bought.
	/// </summary>
	/// <value>The index of the original selected neon.</value>
	public int OriginalSelectedNeon
	{
		get { return originalSelectedNeon; }
	}

	/// <summary>
	/// Gets the index of the original selected roof accesory which is bought.
	/// </summary>
	/// <value>The index of the original selected roof accesory.</value>
	public int OriginalSelectedRoofAccesory
	{
		get { return originalSelectedRoofAccesory; }
	}

	/// <summary>
	/// Gets the bought cars array.
	/// </summary>
	/// <value>The bought cars.</value>
	public bool[] Bought_Cars
	{
		get { return bought_Cars; }
	}

	/// <summary>
	/// Gets the bought paint array.
	/// </summary>
	/// <value>The bought paint.</value>
	public bool[] Bought_Paint
	{
		get { return bought_Paint; }
	}

	/// <summary>
	/// Gets the bought decals array.
	/// </summary>
	/// <value>The bought decals.</value>
	public bool[] Bought_Decal
	{
		get { return bought_Decal; }
	}

	/// <summary>
	/// Gets the index of the bought roof accesory.
	/// </summary>
	/// <value>The index of the bought roof accesory.</value>
	public bool[] Bought_Roof_Accesory
	{
		get { return bought_Roof_Accesory; }
	}

	/// <summary>
	/// Gets the bought wheels array.
	/// </summary>
	/// <value>The bought wheels.</value>
	public bool[] Bought_Wheels
	{
		get { return bought_Wheels; }
	}

	/// <summary>
	/// Gets the index of the bought wheels color.
	/// </summary>
	/// <value>The index of the bought wheels color.</value>
	public bool[] Bought_Wheels_Color
	{
		get { return bought_Wheels_Color; }
	}

	/// <summary>
	/// Gets the bought glass array.
	/// </summary>
	/// <value>The bought glass.</value>
	public bool[] Bought_Glass
	{
		get { return bought_Glass; }
	}

	/// <summary>
	/// Gets the bought neon array.
	/// </summary>
	/// <value>The bought neon.</value>
	public bool[] Bought_Neon
	{
		get { return bought_Neon; }
	}

	#endregion
	#region General

	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Initializes the manager.
	/// </summary>
	public void Initialize()
	{
		LoadCar();
	}

	/// <summary>
	/// Resets all unlocked items.
	/// </summary>
	public void Reset()
	{
		SelectedCar = 0;
		SelectedPaint = 0;
		SelectedDecals = 0;
		SelectedWheels = 0;
		SelectedWheelsColor = 0;
		SelectedGlass = 0;
		SelectedNeon = 0;
		SelectedRoofAccesory = 0;
		CustomLicensePlate = false;
		LicensePlateText = "Zenmerex";

		// Reset arrays
		bought_Cars = new bool[Constants.CARS_AVAILABLE_AMOUNT];
		bought_Paint = new bool[Constants.PAINT_AVAILABLE_AMOUNT];
		bought_Decal = new bool[Constants.DECAL_AVAILABLE_AMOUNT];
		bought_Roof_Accesory = new bool[Constants.ROOF_ACCESORY_AMOUNT];
		bought_Wheels = new bool[Constants.WHEELS_AVAILABLE_AMOUNT];
		bought_Wheels_Color = new bool[Constants.WHEELS_COLOR_AVAILABLE_AMOUNT];
		bought_Glass = new bool[Constants.GLASS_AVAILABLE_AMOUNT];
		bought_Neon = new bool[Constants.NEON_AVAILABLE_AMOUNT];

		// Unlock 1st of each type
		if (Constants.PAINT_AVAILABLE_AMOUNT > 0) bought_Paint[0] = true;
		if (Constants.CARS_AVAILABLE_AMOUNT > 0) bought_Cars[0] = true;
		if (Constants.DECAL_AVAILABLE_AMOUNT > 0) bought_Decal[0] = true;
		if (Constants.WHEELS_AVAILABLE_AMOUNT > 0) bought_Wheels[0] = true;
		if (Constants.ROOF_ACCESORY_AMOUNT > 0) bought_Roof_Accesory[0] = true;
		if (Constants.WHEELS_COLOR_AVAILABLE_AMOUNT > 0) bought_Wheels_Color[0] = true;
		if (Constants.GLASS_AVAILABLE_AMOUNT > 0) bought_Glass[0] = true;
		if (Constants.NEON_AVAILABLE_AMOUNT > 0) bought_Neon[0] = true;

		// Saving at once overwrites every stored flag, so the reset survives a restart.
		SaveCar();
	}

	/// <summary>
	/// Saves the currently bought preferences.
	/// </summary>
	public void SaveCar()
	{
		// Keys end in the item index, e.g. "Bought_Paint_3"; changing a key name or the index
		// order orphans saved purchases.
		int i = 0;

		// Preferences in use
		PlayerPrefs.SetInt("SelectedCar", SelectedCar);
		PlayerPrefs.SetInt("SelectedPaint", SelectedPaint);
		PlayerPrefs.SetInt("SelectedDecals", SelectedDecals);
		PlayerPrefs.SetInt("SelectedRoofAccesory", SelectedRoofAccesory);
		PlayerPrefs.SetInt("SelectedWheels", SelectedWheels);
		PlayerPrefs.SetInt("SelectedWheelsColor", SelectedWheelsColor);
		PlayerPrefs.SetInt("SelectedGlass", SelectedGlass);
		PlayerPrefs.SetInt("SelectedNeon", SelectedNeon);

		PlayerPrefs.SetInt("CustomLicensePlate", CustomLicensePlate ? 1 : 0);
		PlayerPrefs.SetString("LicensePlate", LicensePlateText);

		// Cars
		for (i = 0; i < Constants.CARS_AVAILABLE_AMOUNT; i++)
		{
			// Every save writes 0 to this key for each car; nothing shown reads it.
			PlayerPrefs.SetInt("Car_FirstSave_" + i, 0);
			PlayerPrefs.SetInt("Bought_Car_" + i, bought_Cars[i] ? 1 : 0);
		}

		// Paint
		for (i = 0; i < Constants.PAINT_AVAILABLE_AMOUNT; i++)
		{
			PlayerPrefs.SetInt("Bought_Paint_" + i, Bought_Paint[i] ? 1 : 0);
		}

		// Decals
		for (i = 0; i < Constants.DECAL_AVAILABLE_AMOUNT; i++)
		{
			PlayerPrefs.SetInt("Bought_Decal_" + i, Bought_Decal[i] ? 1 : 0);
		}

		// Roof accesory
		for (i = 0; i < Constants.ROOF_ACCESORY_AMOUNT; i++)
		{
			PlayerPrefs.SetInt("Bought_Roof_Accesory_" + i, bought_Roof_Accesory[i] ? 1 : 0);
		}

		// Wheels
		for (i = 0; i < Constants.WHEELS_AVAILABLE_AMOUNT; i++)
		{
			PlayerPrefs.SetInt("Bought_Wheels_" + i, Bought_Wheels[i] ? 1 : 0);
		}

		// Wheels color
		for (i = 0; i < Constants.WHEELS_COLOR_AVAILABLE_AMOUNT; i++)
		{
			PlayerPrefs.SetInt("Bought_Wheels_Color_" + i, Bought_Wheels_Color[i] ? 1 : 0);
		}

		// Glass
		for (i = 0; i < Constants.GLASS_AVAILABLE_AMOUNT; i++)
		{
			PlayerPrefs.SetInt("Bought_Glass_" + i, Bought_Glass[i] ? 1 : 0);
		}

		// Neon
		for (i = 0; i < Constants.NEON_AVAILABLE_AMOUNT; i++)
		{
			PlayerPrefs.SetInt("Bought_Neon_" + i, Bought_Neon[i] ? 1 : 0);
		}
	}

	/// <summary>
	/// Instantiates the selected car.
	/// </summary>
	/// <returns>The instantiated car.</returns>
	public GameObject InstantiateCar()
	{
		// SelectedCar must be a valid index into carData, or this throws; LoadCar does not check
		// the stored value.
		currentCar = carData[SelectedCar];

		// Wheel colour is passed as plain white, so SelectedWheelsColor does not affect the
		// instantiated car here.
		GameObject result = currentCar.InstantiateCar(SelectedPaint, SelectedDecals, SelectedRoofAccesory, SelectedWheels,
													  Color.white, SelectedGlass, SelectedNeon, LicensePlateText);

		return result;
	}

	/// <summary>
	/// Destroys the car.
	/// </summary>
	public void DestroyCar()
	{
		if (currentCar != null) currentCar.Reset();
	}

	/// <summary>
	/// Customizes the currently selected car.
	/// </summary>
	public void CustomizeCar()
	{
		// Needs InstantiateCar to have run first, since currentCar is null until then.
		currentCar.CustomizeCar(false, SelectedPaint, SelectedDecals, SelectedRoofAccesory, SelectedWheels,
								Color.white, SelectedGlass, SelectedNeon, LicensePlateText);
	}

	/// <summary>
	/// Sets the license plate text of the currentCar.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetLicensePlateText(string text)
	{
		LicensePlateText = text;
		// Same precondition as CustomizeCar: currentCar must already be set.
		currentCar.CustomizeLicensePlate(false, LicensePlateText);
	}

	/// <summary>
	/// Loads the bought customizations.
	/// </summary>
	public void LoadCar()
	{
		// Preferences in use
		SelectedCar = PlayerPrefs.GetInt("SelectedCar");
		SelectedPaint = PlayerPrefs.GetInt("SelectedPaint");
		SelectedDecals = PlayerPrefs.GetInt("SelectedDecals");
		SelectedRoofAccesory = PlayerPrefs.GetInt("SelectedRoofAccesory");
		SelectedWheels = PlayerPrefs.GetInt("SelectedWheels");
		SelectedWheelsColor = PlayerPrefs.GetInt("SelectedWheelsColor");
		SelectedGlass = PlayerPrefs.GetInt("SelectedGlass");
		SelectedNeon = PlayerPrefs.GetInt("SelectedNeon");

		CustomLicensePlate = (PlayerPrefs.GetInt("CustomLicensePlate") == 1) ? true : false;
		// With no stored key this reads the default plate text set in Reset.
		LicensePlateText = PlayerPrefs.GetString("LicensePlate", "Zenmerex");

		// Cars
		int i = 0;
		for (i = 0; i < Constants.CARS_AVAILABLE_AMOUNT; i++)
		{
			// Only a stored 1 counts as bought; a missing key or any other number reads as not
			// bought.
			bought_Cars[i] = (PlayerPrefs.GetInt("Bought_Car_" + i) == 1) ? true : false;
		}

		// Paint
		for (i = 0; i < Constants.PAINT_AVAILABLE_AMOUNT; i++)
		{
			Bought_Paint[i] = (PlayerPrefs.GetInt("Bought_Paint_" + i) == 1) ? true : false;
		}

		// Decals
		for (i = 0; i < Constants.DECAL_AVAILABLE_AMOUNT; i++)
		{
			Bought_Decal[i] = (PlayerPrefs.GetInt("Bought_Decal_" + i) == 1) ? true : false;
		}

		// Roof Accesory
		for (i = 0; i < Constants.ROOF_ACCESORY_AMOUNT; i++)
		{
			bought_Roof_Accesory[i] = (PlayerPrefs.GetInt("Bought_Roof_Accesory_" + i) == 1) ? true : false;
		}

		// Wheels
		for (i = 0; i < Constants.WHEELS_AVAILABLE_AMOUNT; i++)
		{
			Bought_Wheels[i] = (PlayerPrefs.GetInt("Bought_Wheels_" + i) == 1) ? true : false;
		}

		// Wheels color
		for (i = 0; i < Constants.WHEELS_COLOR_AVAILABLE_AMOUNT; i++)
		{
			Bought_Wheels_Color[i] = (PlayerPrefs.GetInt("Bought_Wheels_Color_" + i) == 1) ? true : false;
		}

		// Glass
		for (i = 0; i < Constants.GLASS_AVAILABLE_AMOUNT; i++)
		{
			Bought_Glass[i] = (PlayerPrefs.GetInt("Bought_Glass_" + i) == 1) ? true : false;
		}

		// Neon
		for (i = 0; i < Constants.NEON_AVAILABLE_AMOUNT; i++)
		{
			Bought_Neon[i] = (PlayerPrefs.GetInt("Bought_Neon_" + i) == 1) ? true : false;
		}
	}

	/// <summary>
	/// Unlocks the item.
	/// </summary>
	/// <param name="typeOfCustomization">Type of customization.</param>
	public void UnlockItem(TypeOfCustomization typeOfCustomization)
	{
		// Unlocks whatever is currently selected for the type; None and LicenPlateText fall
		// through and change nothing.
		switch (typeOfCustomization)
		{
			case TypeOfCustomization.Car:
				UnlockItem(typeOfCustomization, SelectedCar);
				break;
			case TypeOfCustomization.Decal:
				UnlockItem(typeOfCustomization, SelectedDecals);
				break;
			case TypeOfCustomization.RoofAccesory:
				UnlockItem(typeOfCustomization, SelectedRoofAccesory);
				break;
			case TypeOfCustomization.Glass:
				UnlockItem(typeOfCustomization, SelectedGlass);
				break;
			case TypeOfCustomization.Neon:
				UnlockItem(typeOfCustomization, SelectedNeon);
				break;
			case TypeOfCustomization.Paint:
				UnlockItem(typeOfCustomization, SelectedPaint);
				break;
			case TypeOfCustomization.Wheels:
				UnlockItem(typeOfCustomization, SelectedWheels);
				break;
			case TypeOfCustomization.Wheels_Color:
				UnlockItem(typeOfCustomization, SelectedWheelsColor);
				break;
			case TypeOfCustomization.LicensePlate:
				// Only this one key is written, unlike the indexed unlocks, which save everything
				// through SaveCar.
				CustomLicensePlate = true;
				PlayerPrefs.SetInt("CustomLicensePlate", CustomLicensePlate ? 1 : 0);
				break;
		}
	}

	/// <summary>
	/// Unlocks the item.
	/// </summary>
	/// <param name="typeOfCustomization">Type of customization.</param>
	/// <param name="ID">The corresponding type index.</param>
	public void UnlockItem(TypeOfCustomization typeOfCustomization, int ID)
	{
		switch (typeOfCustomization)
		{
			case TypeOfCustomization.Car:
				// ID must be within the array for the type, or this throws before anything is
				// saved.
				bought_Cars[ID] = true;
				break;
			case TypeOfCustomization.Decal:
				bought_Decal[ID] = true;
				break;
			case TypeOfCustomization.RoofAccesory:
				bought_Roof_Accesory[ID] = true;
				break;
			case TypeOfCustomization.Glass:
				bought_Glass[ID] = true;
				break;
			case TypeOfCustomization.Neon:
				bought_Neon[ID] = true;
				break;
			case TypeOfCustomization.Paint:
				bought_Paint[ID] = true;
				break;
			case TypeOfCustomization.Wheels:
				bought_Wheels[ID] = true;
				break;
			case TypeOfCustomization.Wheels_Color:
				bought_Wheels_Color[ID] = true;
				break;
		}

		// Runs for every type, including ones that matched no case, so each call rewrites all
		// saved keys.
		SaveCar();
	}

	/// <summary>
	/// Resets all selected items to the last unlocked item.
	/// </summary>
	public void BackToOriginal()
	{
		// LicensePlateText and CustomLicensePlate are not reverted.
		SelectedCar = originalSelectedCar;
		SelectedPaint = originalSelectedPaint;
		// Uses the property instead of the field; both return the same value.
		SelectedDecals = OriginalSelectedDecals;
        SelectedRoofAccesory = originalSelectedRoofAccesory;
        SelectedWheels = originalSelectedWheels;
        SelectedWheelsColor = originalSelectedWheelsColor;
        SelectedGlass = originalSelectedGlass;
        SelectedNeon = originalSelectedNeon;
    }

	/// <summary>
	/// Check if the bought amount of a customization type is high enought to unlock something.
	/// </summary>
	/// <returns><c>true</c>, if enough items are bought, <c>false</c> otherwise.</returns>
	/// <param name="type">Type of customization.</param>
	/// <param name="amountOfUnlocked">Amount of customizations already bought.</param>
	public bool CheckIfUnlocked(TypeOfCustomization type, int amountOfUnlocked)
	{	
		bool[] temp = null;

		switch (type)
		{
			case TypeOfCustomization.Car:
				temp = bought_Cars;
				break;
			case TypeOfCustomization.Decal:
				temp = bought_Decal;
				break;
			case TypeOfCustomization.RoofAccesory:
				temp = bought_Roof_Accesory;
				break;
			case TypeOfCustomization.Glass:
				temp = bought_Glass;
				break;
			case TypeOfCustomization.Neon:
				temp = bought_Neon;
				break;
			case TypeOfCustomization.Paint:
				temp = bought_Paint;
				break;
			case TypeOfCustomization.Wheels:
				temp = bought_Wheels;
				break;
			case TypeOfCustomization.Wheels_Color:
				temp = bought_Wheels_Color;
				break;
		}

		int tempUnlocked = 0;

		if (temp != null)
		{
			foreach(bool available in temp)
			{	
				if (available) tempUnlocked++;
			}
		}

		// Compares a count, not particular indices: with 3 items bought, any amountOfUnlocked up
		// to 3 returns true. An unmatched type counts 0, so it is true only for an amount of 0 or
		// less.
		if (tempUnlocked >= amountOfUnlocked) return true;

		return false;
	}

	/// <summary>
	/// Check if the selected items are bought and keep the bought ones as the originals to revert back to.
	/// </summary>
	/// <returns><c>true</c>, if all selected items are bought, <c>false</c> otherwise.</returns>
	public bool CheckCorrect()
	{	
		// Check if previous selected are correct
		bool boughtCar = Bought_Cars[SelectedCar];
		// An index at or past the available amount counts as bought, so such a selection is never
		// rejected.
		bool boughtWheels = SelectedWheels >= Constants.WHEELS_AVAILABLE_AMOUNT || Bought_Wheels[SelectedWheels];
		bool boughtPaint = SelectedPaint >= Constants.PAINT_AVAILABLE_AMOUNT || Bought_Paint[SelectedPaint];
		bool boughtWheelsColor = SelectedWheelsColor >= Constants.WHEELS_COLOR_AVAILABLE_AMOUNT || Bought_Wheels_Color[SelectedWheelsColor];
		bool boughtGlass = SelectedGlass >= Constants.GLASS_AVAILABLE_AMOUNT || Bought_Glass[SelectedGlass];
		bool boughtDecal = SelectedDecals >= Constants.DECAL_AVAILABLE_AMOUNT || Bought_Decal[SelectedDecals];
		bool boughtNeon = SelectedNeon >= Constants.NEON_AVAILABLE_AMOUNT || Bought_Neon[SelectedNeon];
		bool boughtRoofAccesory = SelectedRoofAccesory >= Constants.ROOF_ACCESORY_AMOUNT || Bought_Roof_Accesory[SelectedRoofAccesory];

        // Keep the original items to revert back to
        if (boughtCar) originalSelectedCar = SelectedCar;
		if (boughtWheels) originalSelectedWheels = SelectedWheels;
		if (boughtPaint) originalSelectedPaint = SelectedPaint;
		if (boughtWheelsColor) originalSelectedWheelsColor = SelectedWheelsColor;
		if (boughtGlass) originalSelectedGlass = SelectedGlass;
		if (boughtDecal) originalSelectedDecals = SelectedDecals;
		if (boughtNeon) originalSelectedNeon = SelectedNeon;
		if (boughtRoofAccesory) originalSelectedRoofAccesory = SelectedRoofAccesory;

        bool saveInfo = false;

        // Only correct if all of the selected items are bought
        if (boughtCar && boughtWheels && boughtPaint && boughtWheelsColor && boughtGlass && boughtDecal && boughtNeon &&
            boughtRoofAccesory)
        {
            saveInfo = true;
        }

        return saveInfo;
	}
	#endregion
}
