using System;
using UnityEngine;

public class Constants {

	public static readonly int CARS_AVAILABLE_AMOUNT = 5;
	public static readonly int DECAL_AVAILABLE_AMOUNT = 3;
	/// <summary>
	/// Readonly fields without an initializer hold 0, and USE_GOOGLE_SERVICES holds false.
	/// </summary>
	public static readonly int PAINT_AVAILABLE_AMOUNT;
	public static readonly int WHEELS_AVAILABLE_AMOUNT = 5;
	public static readonly int WHEELS_COLOR_AVAILABLE_AMOUNT;
	public static readonly int GLASS_AVAILABLE_AMOUNT;
	public static readonly int ROOF_ACCESORY_AMOUNT;
	public static readonly int NEON_AVAILABLE_AMOUNT;
	
	/// <summary>
	/// Scene numbers handed to SaveScore.NextScene before the loading screen closes. The popup
	/// loads the menu, level selection and customize scenes through these.
	/// </summary>
	public static readonly int MENU_SCREEN_SCENE_NUMBER = 1;
	public static readonly int LEVEL_SELECTION_SCENE_NUMBER = 2;
	public static readonly int SHOP_SCENE_NUMBER = 3;
	public static readonly int GAME_LEVEL_1_SCENE_NUMBER = 4;
	public static readonly int GAME_LEVEL_2_SCENE_NUMBER = 4;
	public static readonly int GAME_LEVEL_3_SCENE_NUMBER = -1;
	public static readonly int GAME_LEVEL_4_SCENE_NUMBER = -1;
	public static readonly int CUSTOMIZE_MENU_SCENE_NUMBER = 5;

	public const int LEVEL_AMOUNT = 50;
	public const int AREA_AMOUNT = 1;

	public const String APP_NAME = "Bus Transport Simulator 2015";
	public const String PACKAGE_NAME = "com.example.bustransportsimulator2015";
	public const String APP_VERSION = "1.1";
	public const int APP_VERSION_CODE = 2; 
	public const String TRACKING_ID = "UA-00000000-0";
	// Ad Codes
	public const String SUPERSONIC_CODE = "YOUR_SUPERSONIC_APP_KEY";
	public const String ADMOB_CODE = "YOUR_ADMOB_AD_UNIT_ID";

	public static readonly int INITIALIZATION_SCENE_NUMBER = 0;
	
	public const String HOUSE_ADS_CODE = "YOUR_HOUSE_ADS_CODE";
	public const String HOUSE_ADS_URL = "http://mads.example/md.request.php?s=YOUR_HOUSE_ADS_CODE&o=YOUR_HOUSE_ADS_OWNER_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid";
	
	public const int HOUSE_AD_ID = 78;

	public const String ASK_FOR_RATINGS_URL = "market://details?id=com.example.bustransportsimulator2015";
	public const String MORE_GAME_URL_MAIN = "market://search?q=pub:SampleStudio";
	public const String MORE_GAMES_URL_BACKUP = "https://play.google.com/store/apps/developer?id=SampleStudio";

	public static readonly bool USE_GOOGLE_SERVICES;
}
