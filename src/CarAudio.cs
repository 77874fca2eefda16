using UnityEngine;

/// <summary>
/// Creates its own looping sources for engine start, braking, skidding and throttle, and drives
/// their volume and pitch from the CarController each frame.
/// </summary>
[RequireComponent (typeof (CarController))]
public class CarAudio : MonoBehaviour
{
	public enum EngineAudioOptions // Options for the engine audio
	{
		Simple, // Simple style audio
		FourChannel, // four Channel audio
	}
	
	CarController carController;
	bool EngineStarted;
	float EngineStartedTimer;
	bool startedSound;
	
	public EngineAudioOptions engineSoundStyle = EngineAudioOptions.FourChannel; // Set the default audio options to be four channel
	public AudioClip ThrottleClip; // Audio clip for throttle
	public AudioClip skidClip; // Audio clip for tyre skidding
	public AudioClip StartEngine;
	public AudioClip BrakeSound;
	public float pitchMultiplier = 1f; // Used for altering the pitch of audio clips
	public float lowPitchMin = 1f; // The lowest possible pitch for the low sounds
	public float lowPitchMax = 6f; // The highest possible pitch for the low sounds
	public float highPitchMultiplier = 0.25f; // Used for altering the pitch of high sounds
	public float maxRolloffDistance = 500; // The maximum distance where rollof starts to take place
	public float dopplerLevel = 1; // The mount of doppler effect used in the audio
	public bool useDoppler = true; 
	
	AudioSource EngineSource;
	AudioSource BrakeSource;
	AudioSource ThrottleSource;
	AudioSource skidSource;
	
	
	void Start()
	{
		// In the customize menu the car is shown without sound, so the component turns itself off
		// before making any sources.
		if (Application.loadedLevel == Constants.CUSTOMIZE_MENU_SCENE_NUMBER)
		{
			this.enabled = false;
		}
		else
		{
			carController = GetComponent<CarController>();
			EngineSource = SetUpEngineAudioSource (StartEngine);
			BrakeSource = SetUpEngineAudioSource (BrakeSound);
			skidSource = SetUpEngineAudioSource (skidClip);
			
				ThrottleSource = SetUpEngineAudioSource (ThrottleClip);
				
				ThrottleSource.volume = 0;
				BrakeSource.volume = 0;
				
				EngineSource.loop = false;
				EngineSource.Stop ();
			// Volume is only raised when effects are on; otherwise the source keeps the 0 from
			// SetUpEngineAudioSource.
			if(Singleton<SaveScore>.Instance.SoundEffectsVolume > 0) EngineSource.volume = 0.5f;
			EngineSource.PlayOneShot (StartEngine);
			
			startedSound = true;
		}
	}
	
	void StopSound()
	{
		//destroy all audio sources on this object:
		foreach ( var source in GetComponents<AudioSource>())
		{
			Destroy(source);
		}
		
		
		
		startedSound = false;
	}
	
	// Unity calls this every frame
	void Update()
	{
		if (UtilityFunctions.IsInGame() && Singleton<SaveScore>.Instance.ThePopUpState == SaveScore.PopUpState.NoPopUp)
		{
			if(!EngineStarted) 
			{
				// Throttle sound is held back for one length of the throttle clip after play
				// begins, giving the start-engine one-shot room to play.
				if(EngineStartedTimer > ThrottleClip.length)
				{
					EngineStartedTimer = 0;
					EngineStarted = true;
				}
				else {
					EngineStartedTimer += Time.deltaTime;			
				}
			}
			
			if(startedSound && EngineStarted)
			{
				
				
				// Work out what the engine's pitch should be, taking into account pitch settings:
				float pitch;
				// With the defaults a SpeedFactor of 0.5 gives pitch 3.5, which is multiplied by
				// 0.25 to 0.875.
				pitch = ULerp (lowPitchMin, lowPitchMax, carController.SpeedFactor);
				pitch = Mathf.Min (lowPitchMax, pitch);
				
				if (engineSoundStyle == EngineAudioOptions.Simple)
				{
					ThrottleSource.pitch = pitch * pitchMultiplier * highPitchMultiplier;
					ThrottleSource.dopplerLevel = useDoppler ? dopplerLevel:0;
					if(Singleton<SaveScore>.Instance.SoundEffectsVolume > 0) ThrottleSource.volume = 0.8f;
					else ThrottleSource.volume = 0;
					// The brake sound plays only when reversing input is held while still moving
					// above 20 percent of top speed.
					if(GetComponent<CarUserControl>().v < 0 && carController.SpeedFactor > 0.2f) 
					{
						if(Singleton<SaveScore>.Instance.SoundEffectsVolume > 0) BrakeSource.volume = 0.5f;
						else BrakeSource.volume = 0;
					}
					else BrakeSource.volume = 0;
				}
				else
				{ 
					
					ThrottleSource.pitch = pitch * highPitchMultiplier * pitchMultiplier;
					
					float accFade = Mathf.Abs (carController.AccelInput);
					float decFade = 1 - accFade;
					
					// Maps revs 0.2 to 0.8 onto 0 to 1; revs of 0.5 give 0.5.
					float revsFadeLow = Mathf.InverseLerp (0.2f, 0.8f, carController.RevsFactor);
					float revsFadeHigh = 1 - revsFadeLow;							
					
					// 1-(1-x)^2 eases the fade so it rises fast at first; 0.5 becomes 0.75.
					revsFadeLow = 1 - (1-revsFadeLow) * (1-revsFadeLow);
					revsFadeHigh = 1 - (1-revsFadeHigh) * (1-revsFadeHigh);
					
					accFade = 1 - (1-accFade) * (1-accFade);
					decFade = 1 - (1-decFade) * (1-decFade);
					
					// adjust the source volumes based on the fade values:
					
					
					if(Singleton<SaveScore>.Instance.SoundEffectsVolume > 0) ThrottleSource.volume =  revsFadeLow * accFade;
					else ThrottleSource.volume = 0;
					ThrottleSource.dopplerLevel = useDoppler ? dopplerLevel:0;
				}
				// adjust the skidding sound
				if(Singleton<SaveScore>.Instance.SoundEffectsVolume > 0) skidSource.volume = Mathf.Clamp01 (carController.AvgSkid * 3 - 1);
				else skidSource.volume = 0;
				skidSource.pitch = Mathf.Lerp (0.8f, 1.3f, carController.SpeedFactor);
				skidSource.dopplerLevel = useDoppler ? dopplerLevel:0;
				
			}
		}
		else if(ThrottleSource != null)
		{
			ThrottleSource.volume = BrakeSource.volume = skidSource.volume = 0;
		}
		
	}
	
	
	// sets up and adds new audio source to the gane object
	AudioSource SetUpEngineAudioSource(AudioClip clip)
	{
		// create the new audio source component on the game object and set up its properties
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = 0;
		source.loop = true;
		
		// start the clip from random point for more effect
		source.time = Random.Range(0f, clip.length);
		source.Play();
		source.minDistance = 5;
		source.maxDistance = maxRolloffDistance;
		source.dopplerLevel = 0;
		return source;
	}
	
	float ULerp (float from, float to, float value)
	{
		return (1.0f - value) * from + value * to;
	}
	
	float UInverseLerp (float from, float to, float value)
	{
		return (value - from) / (to - from);
	}
	
}
