using UnityEngine;
using Xunit;
using C = CarCustomization;

public class CustomizationTests : EngineTest
{
	CustomizationManager manager;
	C car;
	GameObject prefab, siren;
	Texture[] tex = new Texture[8];

	static T Item<T>(params object[] fields) where T : new()
	{
		T item = new T();
		for (int i = 0; i < fields.Length; i += 2) SetField(item, (string)fields[i], fields[i + 1]);
		return item;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static MeshRenderer Rendered(GameObject parent, string name, int materials)
	{
		MeshRenderer r = Child(parent, name).AddComponent<MeshRenderer>();
		Material[] m = new Material[materials];
		for (int i = 0; i < materials; i++) m[i] = new Material(Shader.Find("Specular"));
		r.sharedMaterials = m;
		r.gameObject.AddComponent<RenderCubemapReflection>();
		return r;
	}

	/// <summary>
	/// The customize scene's manager and one car asset, as the editor holds them; prefabs under an
	/// inactive holder.
	/// </summary>
	void Scene(int bodyMaterialNumber)
	{
		for (int i = 0; i < tex.Length; i++) tex[i] = new Texture2D(4, 4);
		World.Build(delegate
		{
			GameObject prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			prefab = Child(prefabs, "Truck");
			siren = Child(prefabs, "Siren");
			CustomizeBehaviour cb = prefab.AddComponent<CustomizeBehaviour>();
			SetField(cb, "body", Rendered(prefab, "Body", 2));
			SetField(cb, "wheels", new MeshRenderer[] { Rendered(prefab, "WheelL", 1), Rendered(prefab, "WheelR", 1) });
			SetField(cb, "licenseTexts", new TextMesh[] { Child(prefab, "Plate").AddComponent<TextMesh>() });
			SetField(cb, "bodyMaterialNumber", bodyMaterialNumber);
			cb.RoofAccesory = Child(prefab, "Slot");
			cb.RoofAccesory.transform.localPosition = new Vector3(0, 2, 1);
			car = ScriptableObject.CreateInstance<C>();
			SetField(car, "carPrefab", prefab);
			SetField(car, "carPaints", new C.CarPaintCustomization[] {
				Item<C.CarPaintCustomization>("specularPaintColor", Color.red, "paintColor", tex[0]),
				Item<C.CarPaintCustomization>("specularPaintColor", Color.blue, "paintColor", tex[1]) });
			SetField(car, "decals", new C.DecalCustomization[] { Item<C.DecalCustomization>("decalTextures", tex[2]), Item<C.DecalCustomization>("decalTextures", tex[3]) });
			SetField(car, "roofAccesories", new C.RoofAccesoryCustomization[] { Item<C.RoofAccesoryCustomization>(), Item<C.RoofAccesoryCustomization>("roofAccesoryObject", siren) });
			SetField(car, "wheels", new C.WheelCustomization[] { Item<C.WheelCustomization>("wheelObject", tex[4]), Item<C.WheelCustomization>("wheelObject", tex[5]) });
			SetField(car, "glasses", new C.GlassCustomization[] { new C.GlassCustomization(), new C.GlassCustomization() });
			SetField(car, "neons", new C.NeonCustomization[] { new C.NeonCustomization() });
			manager = new GameObject("CustomizationManager").AddComponent<CustomizationManager>();
			SetField(manager, "carData", new C[] { car });
		});
	}

	CustomizeBehaviour Spawn(int paint, int decal, int roof, int wheel, string plate)
	{
		manager.SelectedPaint = paint;
		manager.SelectedDecals = decal;
		manager.SelectedRoofAccesory = roof;
		manager.SelectedWheels = wheel;
		manager.LicensePlateText = plate;
		return manager.InstantiateCar().GetComponent<CustomizeBehaviour>();
	}

	static Material BodyMaterial(CustomizeBehaviour cb) { return cb.Body.materials[1]; }

	[Fact]
	public void ACarIsSpawnedCustomizedAndItsChoicesSavedAndLoaded()
	{
		Scene(1);
		CustomizeBehaviour cb = Spawn(1, 1, 1, 1, "TRUCK 1");
		Assert.NotSame(prefab, cb.gameObject);
		Assert.Equal(Color.blue, BodyMaterial(cb).GetColor("_SpecColor"));
		Assert.Same(tex[3], BodyMaterial(cb).mainTexture);
		Assert.Null(prefab.GetComponent<CustomizeBehaviour>().Body.sharedMaterials[1].mainTexture);
		Assert.Equal("Siren(Clone)", cb.RoofAccesory.name);
		Assert.Same(cb.transform, cb.RoofAccesory.transform.parent);
		Assert.Equal(new Vector3(0, 2, 1), cb.RoofAccesory.transform.localPosition);
		foreach (MeshRenderer w in cb.Wheels)
		{
			Assert.Same(tex[5], w.material.mainTexture);
			Assert.Equal(Color.white, w.material.color);
			Assert.Equal(1, ((Cubemap)w.material.GetTexture("_Cube")).renderCount);
		}
		Assert.Equal(1, ((Cubemap)cb.Body.materials[0].GetTexture("_Cube")).renderCount);
		Assert.Equal("TRUCK 1", cb.LicenseTexts[0].text);
		World.Frame();
		Assert.Null(cb.transform.Find("Slot"));
		Assert.NotNull(prefab.transform.Find("Slot"));

		manager.SelectedPaint = 0;
		manager.CustomizeCar();
		manager.SetLicensePlateText("TRUCK 2");
		Assert.Equal(Color.red, BodyMaterial(cb).GetColor("_SpecColor"));
		Assert.Equal("TRUCK 2", cb.LicenseTexts[0].text);

		manager.DestroyCar();
		World.Frame();
		Assert.True(cb == null);
		Assert.Null(car.CurrentCarPaint);

		manager.UnlockItem(CustomizationManager.TypeOfCustomization.Wheels, 3);
		manager.SelectedWheels = 4;
		manager.LoadCar();
		Assert.Equal(1, manager.SelectedWheels);
		Assert.Equal("TRUCK 2", manager.LicensePlateText);
		Assert.True(manager.Bought_Wheels[3]);
		Assert.False(manager.Bought_Wheels[2]);
	}

	[Fact]
	public void OnlyBoughtSelectionsAreKeptAndUnlocksAreSaved()
	{
		Scene(1);
		manager.SelectedRoofAccesory = 2;
		manager.Reset();
		Assert.Equal(1, PlayerPrefs.GetInt("Bought_Car_0"));
		Assert.Equal(0, PlayerPrefs.GetInt("SelectedRoofAccesory"));
		Assert.True(manager.CheckIfUnlocked(CustomizationManager.TypeOfCustomization.Decal, 1));
		Assert.False(manager.CheckIfUnlocked(CustomizationManager.TypeOfCustomization.Decal, 2));

		manager.SelectedDecals = 2;
		manager.SelectedCar = 1;
		Assert.False(manager.CheckCorrect());
		manager.BackToOriginal();
		Assert.Equal(0, manager.SelectedDecals);
		Assert.Equal(0, manager.SelectedCar);

		manager.SelectedDecals = 2;
		manager.UnlockItem(CustomizationManager.TypeOfCustomization.Decal);
		manager.UnlockItem(CustomizationManager.TypeOfCustomization.Car, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("Bought_Decal_2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Bought_Car_1"));
		Assert.True(manager.CheckIfUnlocked(CustomizationManager.TypeOfCustomization.Decal, 2));
		manager.SelectedCar = 1;
		Assert.True(manager.CheckCorrect());
		manager.SelectedCar = 0;
		manager.SelectedDecals = 1;
		manager.BackToOriginal();
		Assert.Equal(1, manager.SelectedCar);
		Assert.Equal(2, manager.SelectedDecals);

		manager.SelectedCar = 3;
		manager.UnlockItem(CustomizationManager.TypeOfCustomization.LicensePlate);
		Assert.Equal(1, PlayerPrefs.GetInt("CustomLicensePlate"));
		Assert.Equal(0, PlayerPrefs.GetInt("SelectedCar"));
	}

	[Fact]
	public void OutOfRangeChoicesAndABadBodyIndexLeaveTheCarUnchanged()
	{
		Scene(1);
		CustomizeBehaviour cb = Spawn(1, 0, 0, 0, "A");
		car.CustomizeCar(true, 2, -1, 2, 5, Color.white, 0, 0, "A");
		Assert.Same(car.CarPaints[1], car.CurrentCarPaint);
		Assert.Same(car.Decals[0], car.CurrentDecal);
		Assert.Same(car.Wheels[0], car.CurrentWheel);
		Assert.Same(tex[2], BodyMaterial(cb).mainTexture);
		Assert.Equal(Color.blue, BodyMaterial(cb).GetColor("_SpecColor"));
		manager.DestroyCar();

		// An empty wheel slot too: the other wheel still gets its reflection.
		SetField(prefab.GetComponent<CustomizeBehaviour>(), "bodyMaterialNumber", 2);
		MeshRenderer[] wheels = prefab.GetComponent<CustomizeBehaviour>().Wheels;
		wheels[0] = null;
		cb = Spawn(1, 1, 0, 0, "A");
		Assert.Null(car.CurrentCarPaint);
		Assert.Null(car.CurrentDecal);
		foreach (Material m in cb.Body.materials) Assert.Null(m.mainTexture);
		Assert.Same(car.Wheels[0], car.CurrentWheel);
		Assert.Equal(1, ((Cubemap)cb.Wheels[1].material.GetTexture("_Cube")).renderCount);
	}

	[Fact]
	public void TheSaveStringRoundTripsAndALockedCarSavesNothing()
	{
		Scene(1);
		CustomizeBehaviour cb = Spawn(1, 1, 0, 1, "TRUCK 1");
		Assert.Equal(string.Empty, car.GetSaveString());
		car.Unlocked = true;
		Assert.Equal("LicensePlate:TRUCK 1|Paint:1|Decal:1|RoofAccesory:0|Wheel:1|WheelColor:1,1,1,1|Glass:-1|Neon:-1", car.GetSaveString());

		string saved = "LicensePlate:OLD 7|Paint:0|Decal:0|RoofAccesory:1|Wheel:0|WheelColor:0.5,0.25,1,1|Glass:1|Neon:0";
		car.SetDataAccordingToSaveString(saved);
		Assert.Equal(saved, car.GetSaveString());
		Assert.Equal("OLD 7", cb.LicenseTexts[0].text);
		Assert.Equal(Color.red, BodyMaterial(cb).GetColor("_SpecColor"));
		Assert.Same(tex[2], BodyMaterial(cb).mainTexture);
		Assert.Equal("Siren(Clone)", cb.RoofAccesory.name);
		Assert.Same(tex[4], cb.Wheels[1].material.mainTexture);
		Assert.Equal(new Color(0.5f, 0.25f, 1, 1), cb.Wheels[0].material.color);
		Assert.Same(car.Glasses[1], car.CurrentGlass);
	}
}
