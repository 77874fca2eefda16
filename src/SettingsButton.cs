/*
 * Declares settings kinds; clicking only runs the base click sound.
 */
using UnityEngine;

public class SettingsButton : BasicButtonFunctionality {
	public enum Settings{
		None = 0,
		Sound_Effects_Volume = 1,
		Music_Volume = 2, 
		Car_Quality = 3
	}
	
	public override void Click ()
	{
		base.Click ();
	}
	
}
