/*
 * Describes one purchasable car as a ScriptableObject: its prefab, its costs, and arrays of paint,
 * decal, roof-accessory, wheel, glass and neon options. InstantiateCar spawns the prefab and
 * stores its CustomizeBehaviour, which every Customize method then reads. The car must therefore
 * be spawned before any of them is called. With reset set, CustomizeCar pushes every selection
 * onto the car. Individual Customize calls with reset unset skip work when the selection is
 * unchanged. The Current properties remember the chosen entries. GetSaveString turns them into
 * array indices in a pipe-separated string, SetDataAccordingToSaveString applies such a string
 * back, and Reset destroys the car and clears the selections.
 */
using System.Text;
using UnityEngine;

[System.Serializable]
public class CarCustomization : ScriptableObject {
    
    [SerializeField]
    int carCost;
    
    [SerializeField]
    GameObject carPrefab;
    /// <summary>
    /// Parts holder of the car spawned last by InstantiateCar. It is null before the first spawn
    /// and after Reset.
    /// </summary>
    CustomizeBehaviour currentBehaviour = null;
    
    [SerializeField]
    string nameOfTheCar;
    
    /// <summary>
    /// GetSaveString writes nothing for a locked car.
    /// </summary>
    public bool Unlocked;
    
    //LicensePlate
    [SerializeField]
    int licensePlateCost;
    /// <summary>
    /// Quality level last applied to the reflections. -1 never equals a saved level, so the first
    /// check always regenerates.
    /// </summary>
    int qualityCar = -1;
    /// <summary>
    /// License text last written to the car; reset so the next unchanged-text check compares
    /// against empty.
    /// </summary>
    string currentLicensePlateText = string.Empty;
    
    //Paint
    [SerializeField]
    CarPaintCustomization[] carPaints;
    public CarPaintCustomization CurrentCarPaint { get; private set; }
    /// <summary>
    /// A negative value means the length has not been read yet. The first read of CarPaintLength
    /// stores carPaints.Length for the rest of this asset's lifetime. The other -5 length fields
    /// work the same way.
    /// </summary>
    int carPaintLength = -5;
    
    //Decal
    [SerializeField]
    DecalCustomization[] decals;
    public DecalCustomization CurrentDecal { get; private set; }
    int decalsLength = -5;
    
    //Roof Accesories
    [SerializeField]
    RoofAccesoryCustomization[] roofAccesories;
    public RoofAccesoryCustomization CurrentRoofAccesory { get; private set; }
    int roofAccesoriesLength = -5;
    
    //Wheels
    [SerializeField]
    WheelCustomization[] wheels;
    public WheelCustomization CurrentWheel { get; private set; }
    int wheelsLength = -5;
    
    //Wheels Color
    [SerializeField]
    int wheelColorCost;
    /// <summary>
    /// Holds default(Color), all zero, until CustomizeColorWheels or Reset sets it.
    /// </summary>
    public Color CurrentWheelColor { get; private set; }
    
    //Glasses
    [SerializeField]
    GlassCustomization[] glasses;
    public GlassCustomization CurrentGlass { get; private set; }
    int glassesLength = -5;
    
    //Neons
    [SerializeField]
    NeonCustomization[] neons;
    public NeonCustomization CurrentNeon { get; private set; }
    int neonsLength = -5;
    
    public int CarCost {
        get { return carCost; }
    }
    
    public GameObject CarPrefab {
        get { return carPrefab; }
    }
    
    public string NameOfTheCar {
        get { return nameOfTheCar; }
    }
    
    public int LicensePlateCost {
        get { return licensePlateCost; }
    }
    
    
    public CarPaintCustomization[] CarPaints {
        get { return carPaints; }
    }
    
    /// <summary>
    /// Cached on first use, so a later change to the array's size is not reflected here.
    /// </summary>
    public int CarPaintLength {
        get {
            if (carPaintLength < 0) {
                carPaintLength = carPaints.Length;
            }
            return carPaintLength;
        }
    }
    
    public DecalCustomization[] Decals {
        get { return decals; }
    }
    
    public int DecalsLength {
        get {
            if (decalsLength < 0) {
                decalsLength = decals.Length;
            }
            return decalsLength;
        }
    }
    
    public RoofAccesoryCustomization[] RoofAccesories {
        get { return roofAccesories; }
    }
    
    public int RoofAccesoriesLength {
        get {
            if (roofAccesoriesLength < 0) {
                roofAccesoriesLength = roofAccesories.Length;
            }
            return roofAccesoriesLength;
        }
    }
    
    public WheelCustomization[] Wheels {
        get { return wheels; }
    }
    
    public int WheelsLength {
        get {
            if (wheelsLength < 0) {
                wheelsLength = wheels.Length;
            }
            return wheelsLength;
        }
    }
    
    public int WheelColorCost {
        get { return wheelColorCost; }
    }
    
    public GlassCustomization[] Glasses {
        get { return glasses; }
    }
    
    public int GlassesLength {
        get {
            if (glassesLength < 0) {
                glassesLength = glasses.Length;
            }
            return glassesLength;
        }
    }
    
    public NeonCustomization[] Neons {
        get { return neons; }
    }
    
    public int NeonsLength {
        get {
            if (neonsLength < 0) {
                neonsLength = neons.Length;
            }
            return neonsLength;
        }
    }
    
    /// <summary>
    /// Each call spawns a new car and repoints currentBehaviour at it. An earlier car is no longer
    /// tracked by this asset or destroyed by Reset. CustomizeCar runs with reset set, so every part
    /// is applied even if the Current selections already match.
    /// </summary>
    public GameObject InstantiateCar(int selectedPaint, int selectedDecal, int selectedRoofAccesory,
                                     int selectedWheel, Color wheelColor, int selectedGlass, int selectedNeon,
                                     string licensePlateText) {
        GameObject _car = (GameObject)Object.Instantiate(carPrefab);
        currentBehaviour = UtilityFunctions.ForceSafeComponent<CustomizeBehaviour>(_car);
        CustomizeCar(true, selectedPaint, selectedDecal, selectedRoofAccesory,
                     selectedWheel, wheelColor, selectedGlass, selectedNeon, licensePlateText);
        return _car;
    }
    
    /// <summary>
    /// Runs the part setters in a fixed order. Paint and decal both write _MainTex on the same body
    /// material, so the decal, which runs second, decides that texture. Glass and neon are accepted
    /// but not applied.
    /// </summary>
    public void CustomizeCar(bool reset, int selectedPaint, int selectedDecal, int selectedRoofAccesory,
                             int selectedWheel, Color wheelColor, int selectedGlass, int selectedNeon,
                             string licensePlateText) {
        CustomizePaint(reset, selectedPaint);
        CustomizeDecal(reset, selectedDecal);
        CustomizeRoofAccesory(reset, selectedRoofAccesory);
        CustomizeWheels(reset, selectedWheel);
        CustomizeColorWheels(reset, wheelColor);
        CustomizeLicensePlate(reset, licensePlateText);
        CustomizeHighQualityCars(reset);
    }
    
    /// <summary>
    /// Out-of-range indices, including the -1 a save writes for no selection, change nothing. The
    /// selection is only recorded once the body material slot is found valid.
    /// </summary>
    public void CustomizePaint(bool reset, int selectedPaint) {
        if (selectedPaint >= 0 && selectedPaint < CarPaintLength) {
            CarPaintCustomization _paint = carPaints[selectedPaint];
            if (reset || _paint != CurrentCarPaint) {
                // Renderer.materials returns this renderer's own material instances, so the change
                // affects only this car.
                Material[] _materials = currentBehaviour.Body.materials;
                if (currentBehaviour.BodyMaterialNumber >= 0 && currentBehaviour.BodyMaterialNumber < _materials.Length) {
                    Material _body = _materials[currentBehaviour.BodyMaterialNumber];
                    CurrentCarPaint = _paint;
                    _body.SetColor("_SpecColor", CurrentCarPaint.SpecularPaintColor);
                    _body.SetTexture("_MainTex", CurrentCarPaint.PaintColor);
                }
            }
        }
    }
    
    /// <summary>
    /// Same bounds rules as CustomizePaint. The decal replaces _MainTex but leaves _SpecColor as
    /// the paint set it.
    /// </summary>
    public void CustomizeDecal(bool reset, int selectedDecal) {
        if (selectedDecal >= 0 && selectedDecal < DecalsLength) {
            DecalCustomization _decal = decals[selectedDecal];
            if (reset || _decal != CurrentDecal) {
                Material[] _materials = currentBehaviour.Body.materials;
                if (currentBehaviour.BodyMaterialNumber >= 0 && currentBehaviour.BodyMaterialNumber < _materials.Length) {
                    Material _body = _materials[currentBehaviour.BodyMaterialNumber];
                    CurrentDecal = _decal;
                    _body.SetTexture("_MainTex", CurrentDecal.DecalTexture);
                }
            }
        }
    }
    
    /// <summary>
    /// The new selection is recorded even when the car has no roof slot; in that case nothing in
    /// the scene changes.
    /// </summary>
    public void CustomizeRoofAccesory(bool reset, int selectedRoofAccesory) {
        if (selectedRoofAccesory >= 0 && selectedRoofAccesory < RoofAccesoriesLength) {
            RoofAccesoryCustomization _roofA = roofAccesories[selectedRoofAccesory];
            if (reset || _roofA != CurrentRoofAccesory) {
                CurrentRoofAccesory = _roofA;
                if (currentBehaviour.RoofAccesory != null) {
                    GameObject _before = currentBehaviour.RoofAccesory;
                    GameObject _newObject;
                    // An option with no prefab becomes an empty GameObject. This keeps the slot
                    // non-null, so a later selection still has a transform to copy.
                    if (_roofA.RoofAccesoryObject == null) {
                        _newObject = new GameObject();
                    } else {
                        _newObject = (GameObject)Object.Instantiate(_roofA.RoofAccesoryObject);
                    }
                    // Copies the old accessory's parent and local transform so the replacement
                    // sits in the same place.
                    _newObject.transform.parent = _before.transform.parent;
                    _newObject.transform.localPosition = _before.transform.localPosition;
                    _newObject.transform.localEulerAngles = _before.transform.localEulerAngles;
                    _newObject.transform.localScale = _before.transform.localScale;
                    currentBehaviour.RoofAccesory = _newObject;
                    // Object.Destroy takes effect at the end of the frame, after the replacement
                    // is already stored.
                    Object.Destroy(_before);
                }
            }
        }
    }
    
    public void CustomizeWheels(bool reset, int selectedWheel) {
        if (selectedWheel >= 0 && selectedWheel < WheelsLength) {
            WheelCustomization _wheel = wheels[selectedWheel];
            if (reset || _wheel != CurrentWheel) {
                CurrentWheel = _wheel;
                // Null entries in the wheel array are skipped. Setting material.mainTexture
                // changes this renderer's own material instance.
                for (int i = currentBehaviour.Wheels.Length - 1; i >= 0; i--) {
                    MeshRenderer _wheels = currentBehaviour.Wheels[i];
                    if (_wheels != null) {
                        _wheels.material.mainTexture = CurrentWheel.WheelObject;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// There is no index check here; any Color is accepted. The color goes on every material of
    /// each non-null wheel renderer.
    /// </summary>
    public void CustomizeColorWheels(bool reset, Color wheelcolor) {
        if (reset || wheelcolor != CurrentWheelColor) {
            CurrentWheelColor = wheelcolor;
            foreach (MeshRenderer _wheels in currentBehaviour.Wheels) {
                if (_wheels != null) {
                    foreach (Material _material in _wheels.materials) {
                        _material.color = CurrentWheelColor;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Empty strings are written as-is. Null text slots are skipped.
    /// </summary>
    public void CustomizeLicensePlate(bool reset, string licensePlateText) {
        if (reset || currentLicensePlateText != licensePlateText) {
            currentLicensePlateText = licensePlateText;
            foreach (TextMesh _license in currentBehaviour.LicenseTexts) {
                if (_license != null) {
                    _license.text = licensePlateText;
                }
            }
        }
    }
    
    /// <summary>
    /// Regenerates the body and wheel reflection cubemaps when forced, or when the quality setting
    /// in SaveScore differs from the last one applied.
    /// </summary>
    public void CustomizeHighQualityCars(bool reset) {
        if (reset || qualityCar != Singleton<SaveScore>.Instance.QualityCar) {
            qualityCar = Singleton<SaveScore>.Instance.QualityCar;
            RenderCubemapReflection _render = currentBehaviour.Body.GetComponent<RenderCubemapReflection>();
            if (_render != null) {
                _render.Regenerate();
            }
            // Empty wheel slots are skipped, as in the other wheel loops.
            foreach (Renderer _wheels in currentBehaviour.Wheels) {
                _render = _wheels != null ? _wheels.GetComponent<RenderCubemapReflection>() : null;
                if (_render != null) {
                    _render.Regenerate();
                }
            }
        }
    }
    
    /// <summary>
    /// Clears the selections so the next spawn starts from scratch. The cached array lengths are
    /// kept. CurrentWheelColor returns to white rather than the all-zero default.
    /// </summary>
    public void Reset() {
        if (currentBehaviour != null) {
            Object.Destroy(currentBehaviour.gameObject);
            currentBehaviour = null;
        }
        currentLicensePlateText = string.Empty;
        qualityCar = -1;
        CurrentCarPaint = null;
        CurrentDecal = null;
        CurrentWheel = null;
        CurrentWheelColor = Color.white;
        CurrentGlass = null;
        CurrentNeon = null;
    }
    
    /// <summary>
    /// Produces sections like
    /// LicensePlate:ABC|Paint:2|Decal:0|RoofAccesory:-1|Wheel:1|WheelColor:1,0.5,0,1|Glass:-1|Neon:-1.
    /// An unlocked car with nothing selected still gets every section, with -1 indices.
    /// </summary>
    public string GetSaveString() {
        if (Unlocked) {
            StringBuilder carString = new StringBuilder();
            carString.Append("LicensePlate:");
            carString.Append(GetLicensePlateSaveString());
            carString.Append("|");
            carString.Append("Paint:");
            carString.Append(GetPaintSaveString());
            carString.Append("|");
            carString.Append("Decal:");
            carString.Append(GetDecalSaveString());
            carString.Append("|");
            carString.Append("RoofAccesory:");
            carString.Append(GetRoofAccesorySaveString());
            carString.Append("|");
            carString.Append("Wheel:");
            carString.Append(GetWheelSaveString());
            carString.Append("|");
            carString.Append("WheelColor:");
            carString.Append(GetWheelColorSaveString());
            carString.Append("|");
            carString.Append("Glass:");
            carString.Append(GetGlassSaveString());
            carString.Append("|");
            carString.Append("Neon:");
            carString.Append(GetNeonSaveString());
            return carString.ToString();
        }
        return string.Empty;
    }
    
    string GetLicensePlateSaveString() {
        StringBuilder licenceString = new StringBuilder();
        licenceString.Append(currentLicensePlateText);
        return licenceString.ToString();
    }
    
    /// <summary>
    /// Array.IndexOf returns -1 when nothing is selected or the entry is not in the array. The
    /// Customize setters ignore -1 on load.
    /// </summary>
    string GetPaintSaveString() {
        StringBuilder paintString = new StringBuilder();
        paintString.Append(System.Array.IndexOf(carPaints, CurrentCarPaint));
        return paintString.ToString();
    }
    
    string GetDecalSaveString() {
        StringBuilder decalString = new StringBuilder();
        decalString.Append(System.Array.IndexOf(decals, CurrentDecal));
        return decalString.ToString();
    }
    
    string GetRoofAccesorySaveString() {
        StringBuilder roofAccesoryString = new StringBuilder();
        roofAccesoryString.Append(System.Array.IndexOf(roofAccesories, CurrentRoofAccesory));
        return roofAccesoryString.ToString();
    }
    
    string GetWheelSaveString() {
        StringBuilder wheelString = new StringBuilder();
        wheelString.Append(System.Array.IndexOf(wheels, CurrentWheel));
        return wheelString.ToString();
    }
    
    /// <summary>
    /// The invariant culture keeps the decimal point a dot, so the comma separators stay
    /// unambiguous under any locale. For example, red with half alpha is written as 1,0,0,0.5.
    /// </summary>
    string GetWheelColorSaveString() {
        StringBuilder wheelColorString = new StringBuilder();
        wheelColorString.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
                                      CurrentWheelColor.r, CurrentWheelColor.g, CurrentWheelColor.b, CurrentWheelColor.a);
        return wheelColorString.ToString();
    }
    
    string GetGlassSaveString() {
        StringBuilder glassString = new StringBuilder();
        glassString.Append(System.Array.IndexOf(glasses, CurrentGlass));
        return glassString.ToString();
    }
    
    string GetNeonSaveString() {
        StringBuilder neonString = new StringBuilder();
        neonString.Append(System.Array.IndexOf(neons, CurrentNeon));
        return neonString.ToString();
    }
    
    /// <summary>
    /// Reads a GetSaveString string back onto the spawned car; glass and neon are only recorded,
    /// as CustomizeCar does not apply them either.
    /// </summary>
    public void SetDataAccordingToSaveString(string saveString) {
        // Each section is applied with reset unset, so parts that already match are skipped. An
        // empty string yields one empty section, which matches no case and is skipped.
        foreach (string _section in saveString.Split('|')) {
            // Splitting into at most two pieces keeps any further colons inside the value, such as
            // colons in the plate text.
            string[] _pair = _section.Split(new char[] { ':' }, 2);
            switch (_pair[0]) {
                case "LicensePlate":
                    CustomizeLicensePlate(false, _pair[1]);
                    break;
                case "Paint":
                    // int.Parse throws on a non-numeric value. An in-range but invalid index, such
                    // as -1, is ignored by the setter's bounds check.
                    CustomizePaint(false, int.Parse(_pair[1]));
                    break;
                case "Decal":
                    CustomizeDecal(false, int.Parse(_pair[1]));
                    break;
                case "RoofAccesory":
                    CustomizeRoofAccesory(false, int.Parse(_pair[1]));
                    break;
                case "Wheel":
                    CustomizeWheels(false, int.Parse(_pair[1]));
                    break;
                case "WheelColor":
                    string[] _rgba = _pair[1].Split(',');
                    System.Globalization.CultureInfo _invariant = System.Globalization.CultureInfo.InvariantCulture;
                    CustomizeColorWheels(false, new Color(float.Parse(_rgba[0], _invariant), float.Parse(_rgba[1], _invariant),
                                                          float.Parse(_rgba[2], _invariant), float.Parse(_rgba[3], _invariant)));
                    break;
                case "Glass":
                    int _glass = int.Parse(_pair[1]);
                    if (_glass >= 0 && _glass < GlassesLength) {
                        CurrentGlass = glasses[_glass];
                    }
                    break;
                case "Neon":
                    int _neon = int.Parse(_pair[1]);
                    if (_neon >= 0 && _neon < NeonsLength) {
                        CurrentNeon = neons[_neon];
                    }
                    break;
            }
        }
    }
    
    /// <summary>
    /// One paint option: its price, the specular color and the texture CustomizePaint puts on the
    /// body.
    /// </summary>
    [System.Serializable]
    public class CarPaintCustomization {
        
        [SerializeField]
        int paintCost;
        
        [SerializeField]
        Color specularPaintColor;
        
        [SerializeField]
        Texture paintColor;
        
        public int PaintCost {
            get { return paintCost; }
        }
        
        public Color SpecularPaintColor {
            get { return specularPaintColor; }
        }
        
        public Texture PaintColor {
            get { return paintColor; }
        }
    }
    
    /// <summary>
    /// One decal option. Its texture replaces the body's _MainTex when selected.
    /// </summary>
    [System.Serializable]
    public class DecalCustomization {
        
        [SerializeField]
        int decalCost;
        
        [SerializeField]
        Texture decalTextures;
        
        public bool Unlocked;
        
        public int DecalCost {
            get { return decalCost; }
        }
        
        public Texture DecalTexture {
            get { return decalTextures; }
        }
    }
    
    /// <summary>
    /// One roof option. A null object makes CustomizeRoofAccesory place an empty GameObject
    /// instead.
    /// </summary>
    [System.Serializable]
    public class RoofAccesoryCustomization {
        
        [SerializeField]
        int roofAccesoryCost;
        
        [SerializeField]
        GameObject roofAccesoryObject;
        
        public bool Unlocked;
        
        public int RoofAccesoryCost {
            get { return roofAccesoryCost; }
        }
        
        public GameObject RoofAccesoryObject {
            get { return roofAccesoryObject; }
        }
    }
    
    /// <summary>
    /// One wheel option. Its texture becomes the main texture of each wheel renderer.
    /// </summary>
    [System.Serializable]
    public class WheelCustomization {
        
        [SerializeField]
        int wheelCost;
        
        [SerializeField]
        Texture wheelObject;
        
        public bool Unlocked;
        
        public int WheelCost {
            get { return wheelCost; }
        }
        
        public Texture WheelObject {
            get { return wheelObject; }
        }
    }
    
    /// <summary>
    /// One glass option with its own price and texture. Selecting it only records the choice, so
    /// nothing on the car changes.
    /// </summary>
    [System.Serializable]
    public class GlassCustomization {
        
        [SerializeField]
        int glassCost;
        
        [SerializeField]
        Texture glassTexture;
        
        public bool Unlocked;
        
        public int GlassCost {
            get { return glassCost; }
        }
        
        public Texture GlassTexture {
            get { return glassTexture; }
        }
    }
    
    /// <summary>
    /// One neon option with its own price and texture. Selecting it only records the choice, with
    /// no visual change to the car.
    /// </summary>
    [System.Serializable]
    public class NeonCustomization {
        
        [SerializeField]
        int neonCost;
        
        [SerializeField]
        Texture neonTexture;
        
        public bool Unlocked;
        
        public int NeonCost {
            get { return neonCost; }
        }
        
        public Texture NeonTexture {
            get { return neonTexture; }
        }
    }
}
