/*
 * Base button click that plays the AudioManager singleton's click sound.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class BasicButtonFunctionality : MonoBehaviour
{

	virtual public void Click ()
	{
        // Subclasses that override Click call this base version first so they also play the sound.
        Singleton<AudioManager>.Instance.PlayClickSound();
	}

	

}
