/*
 * Main menu controller. Start hides both panels, syncs the settings sprites with saved values and
 * records whether this is the first play. Each frame, Update lets Escape step back through the
 * settings panel and quit dialog. It also casts a ray from the UI camera on mouse-down and acts on
 * the name of the object that was hit. Scene changes set NextScene first and then close the
 * loading screen.
 */
using UnityEngine;

public class menu_script : MonoBehaviour 
{
	#region Variables
	private GameObject UI_target;
	public GameObject SettingsMenu;
	public GameObject QuitMenu;
	public UISprite Car_Settings;
	public UISprite Sound_Settings;
	public UISprite Music_Settings;
	#endregion
	#region Void functions
	//Used for setting up the sprites and variables
	void Start ()
	{
		UtilityFunctions.ChangeActiveState (SettingsMenu, false);
		// Makes the sprites match the saved volume and quality values before the panel is hidden.
		SetSettingsButtons ();
		SettingsMenu.SetActive (false);
		QuitMenu.SetActive (false);
		GameObject tempMoney = GameObject.Find ("MoneyLabel");
		if (tempMoney != null)
		{
			tempMoney.GetComponent<UILabel> ().text = Singleton<SaveScore>.Instance.Money.ToString ();
		}
		// The first-login prompt is hidden when the saved login flag is 1 or the services constant
		// is on.
		if (PlayerPrefs.GetInt ("LoginGooglePlus") == 1 || Constants.USE_GOOGLE_SERVICES)
		{
			GameObject tempObject = GameObject.Find ("FirstLogin");
			if (tempObject != null)
			{
				tempObject.SetActive (false);
			}
		}
		// The key is written on the first launch, so FirstTimePlaying is true only until the key
		// exists.
		if (!PlayerPrefs.HasKey ("FirstPlayTutorial"))
		{
			PlayerPrefs.SetInt ("FirstPlayTutorial", 1);
			Singleton<SaveScore>.Instance.FirstTimePlaying = true;
		}
		else
		{
			Singleton<SaveScore>.Instance.FirstTimePlaying = false;
		}
	}
	
	//Update is used for updating input and raycasting
	void Update ()
	{
		// Escape closes the settings panel first, then the quit dialog, and otherwise opens the
		// quit dialog. BackButton below follows the same order.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Singleton<AudioManager>.Instance.PlayClickSound ();
			if (SettingsMenu.activeSelf)
			{
				SettingsMenu.SetActive (false);
			}
			else if (QuitMenu.activeSelf)
			{
				QuitMenu.SetActive (false);
			}
			else
			{
				QuitMenu.SetActive (true);
			}
		}
		Camera cam = GameObject.Find ("UICamera").camera;
		
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay (Input.mousePosition);
		// Each button name is checked in its own if, so the name alone selects the action.
		if (Input.GetMouseButtonDown (0) && Physics.Raycast (ray, out hit))
		{
			if (hit.transform.name == "sound_btn")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
			}
			if (hit.transform.name == "play_btn")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				if (SettingsMenu.activeSelf)
				{
					SettingsMenu.SetActive (false);
				}
				// The customize scene is used only when its number is a valid build index from 0
				// to levelCount-1. Otherwise play goes to level selection.
				if (Constants.CUSTOMIZE_MENU_SCENE_NUMBER > -1 && Constants.CUSTOMIZE_MENU_SCENE_NUMBER < Application.levelCount)
				{
					Singleton<SaveScore>.Instance.NextScene = Constants.CUSTOMIZE_MENU_SCENE_NUMBER;
				}
				else
				{
					Singleton<SaveScore>.Instance.NextScene = Constants.LEVEL_SELECTION_SCENE_NUMBER;
				}
				// NextScene must already be set when this is called.
				LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene ();
			}
			if (hit.transform.name == "more_btn")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				Singleton<SaveScore>.Instance.more_games_fun ();
			}
			if (hit.transform.name == "Settings_Btn")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				if (!SettingsMenu.activeSelf)
				{
					SettingsMenu.SetActive (true);
				}
				else
				{
					SettingsMenu.SetActive (false);
				}
			}
			if (hit.transform.name == "Like_btn")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				// The page opens on every press, but the 100 reward is given only once.
				Application.OpenURL ("https://www.facebook.com/ExampleGameStudio");
				if (!Singleton<SaveScore>.Instance.LikedOnFaceBook)
				{
					Singleton<SaveScore>.Instance.LikedOnFaceBook = true;
					Singleton<SaveScore>.Instance.AddMoney (100);
				}
			}
			if (hit.transform.name == "BackButton")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				if (SettingsMenu.activeSelf)
				{
					SettingsMenu.SetActive (false);
				}
				else if (QuitMenu.activeSelf)
				{
					QuitMenu.SetActive (false);
				}
				else
				{
					QuitMenu.SetActive (true);
				}
			}
			
			if (hit.transform.name == "Shop_btn")
			{
				Singleton<AudioManager>.Instance.PlayClickSound();
				SettingsMenu.SetActive(false);
				Singleton<SaveScore>.Instance.NextScene = Constants.SHOP_SCENE_NUMBER;
				LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
			}
			
			// Quit buttons only respond while the dialog is shown.
			if (QuitMenu.activeSelf)
			{
				if (hit.transform.name == "QuitNo")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					QuitMenu.SetActive (false);
				}
				if (hit.transform.name == "QuitYes")
				{
					Application.Quit ();
				}
			}
			if (SettingsMenu.activeSelf)
			{
				if (hit.transform.name == "QualityButton")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					// Toggles between 0 and 1. Any value other than 1 becomes 1. Sources are then
					// adjusted and the sprites are refreshed to the new value.
					Singleton<SaveScore>.Instance.QualityCar = Singleton<SaveScore>.Instance.QualityCar == 1 ? 0 : 1;
					Singleton<AudioManager>.Instance.AdjustVolumeSources();
					SetSettingsButtons ();
				}
				if (hit.transform.name == "MuteSound")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					Singleton<SaveScore>.Instance.SoundEffectsVolume = Singleton<SaveScore>.Instance.SoundEffectsVolume == 1 ? 0 : 1;
					Singleton<AudioManager>.Instance.AdjustVolumeSources();
					SetSettingsButtons ();
				}
				
				if (hit.transform.name == "MuteMusic")
				{
					Singleton<AudioManager>.Instance.PlayClickSound();
					Singleton<SaveScore>.Instance.MusicVolume = Singleton<SaveScore>.Instance.MusicVolume == 1 ? 0 : 1;
					Singleton<AudioManager>.Instance.AdjustVolumeSources();
					SetSettingsButtons ();
				}
			}
		}
	}
	#endregion
	#region Custom functions
	//Used to set the settings sprites.
	//Because they are two sprites (red/green) with a checkbox over us, by disabling 1 of them it is enabling ourself.
	void SetSettingsButtons ()
	{
		// An enabled music or sound sprite marks that channel as off (volume 0 or less). The car
		// sprite is enabled when quality is above 0.
		if (Singleton<SaveScore>.Instance.MusicVolume <= 0)
		{
			Music_Settings.enabled = true;
		}
		else
		{
			Music_Settings.enabled = false;
		}
		if (Singleton<SaveScore>.Instance.SoundEffectsVolume <= 0)
		{
			Sound_Settings.enabled = true;
		}
		else
		{
			Sound_Settings.enabled = false;
		}
		if (Singleton<SaveScore>.Instance.QualityCar > 0)
		{
			Car_Settings.enabled = true;
		}
		else
		{
			Car_Settings.enabled = false;
		}
	}
	#endregion
}
