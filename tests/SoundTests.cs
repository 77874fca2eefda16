// AudioManager's songs and effects, and the car's sounds (CarAudio).
using UnityEngine;
using Xunit;

public class SoundTests : EngineTest
{
	/// <summary>
	/// Blank mono clip at 1000 samples a second, so the sample count is seconds times 1000; 0.5 s
	/// gives 500 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

	/// <summary>
	/// The manager with blank clips in its fields: songs of a minute, effects of half a second.
	/// </summary>
	static AudioManager Manager()
	{
		AudioManager m = Singleton<AudioManager>.Instance;
		// Fields whose names end in Song get a 60 s clip and the rest 0.5 s, so songs keep going
		// while effects end quickly.
		foreach (string f in new string[] { "popSound", "crashSound", "clickSound", "buySound", "starSound", "menuSong", "gameSong" })
			SetField(m, f, Clip(f, f.EndsWith("Song") ? 60f : 0.5f));
		return m;
	}

	static AudioClip C(AudioManager m, string field) { return GetField<AudioClip>(m, field); }

	[Fact]
	public void MenuToLevelSwitchesTheSongsAndAClickPlays()
	{
		StartGame();
		AudioManager m = Manager();
		World.Frame();
		AudioSource menu = m.GetSound(C(m, "menuSong"));
		Assert.True(menu.isPlaying);
		// At start-up settings, the menu song plays at 0.75 and the game song at 0.25.
		Assert.Equal(0.75f, menu.volume);

		World.LoadScene(Constants.GAME_LEVEL_1_SCENE_NUMBER);
		World.Frame();
		AudioSource game = m.GetSound(C(m, "gameSong"));
		Assert.True(game.isPlaying);
		Assert.Equal(0.25f, game.volume);
		Assert.False(menu.isPlaying);

		m.PlayClickSound();
		Assert.True(m.GetSound(C(m, "clickSound")).isPlaying);
	}

	[Fact]
	public void EachEffectKeepsItsBehaviourAndIdleBackupsAreReused()
	{
		StartGame();
		AudioManager m = Manager();
		World.Frame();
		int sources = m.GetComponents<AudioSource>().Length;
		// GetSound neither plays nor creates anything: with no source for the star clip it returns
		// null, and the source count stays the same.
		Assert.Null(m.GetSound(C(m, "starSound")));
		Assert.Equal(sources, m.GetComponents<AudioSource>().Length);
		// Setup makes the clip's source without playing it.
		m.PlaySound(C(m, "starSound"), AudioManager.TypeOfSound.SoundEffect, AudioManager.SoundBehavior.Setup_Dont_Play_Sound);
		Assert.False(m.GetSound(C(m, "starSound")).isPlaying);

		// Star interrupts: restarted, it is still on 0.6 s after the first start. Crash is ignored
		// while it plays: not restarted, it is over.
		m.PlayStarSound();
		m.PlayCrashSound();
		World.Frames(10);
		m.PlayStarSound();
		m.PlayCrashSound();
		World.Frames(20);
		Assert.True(m.GetSound(C(m, "starSound")).isPlaying);
		Assert.False(m.GetSound(C(m, "crashSound")).isPlaying);
		sources += 2;
		// The star and crash clips got one source each, and the repeat plays reused them.
		Assert.Equal(sources, m.GetComponents<AudioSource>().Length);

		// Clicks overlap on backups; once idle, the backups are reused, for another clip too.
		for (int i = 0; i < 3; i++) m.PlayClickSound();
		// Three overlapping clicks add three sources: the click clip's own source and two backups.
		Assert.Equal(sources + 3, m.GetComponents<AudioSource>().Length);
		World.Frames(30);
		m.PlayClickSound();
		m.PlayClickSound();
		m.PlayBuySound();
		m.PlayBuySound();
		// After the clicks end, four more plays add only one source, because idle sources are
		// reused first, even for the buy clip.
		Assert.Equal(sources + 4, m.GetComponents<AudioSource>().Length);
		int playing = 0;
		foreach (AudioSource s in m.GetComponents<AudioSource>()) if (s.isPlaying) playing++;
		// Five are playing: the four effects just started and the menu song, which still has most
		// of its 60 s left.
		Assert.Equal(5, playing);
	}

	[Fact]
	public void VolumesFollowTheSettings()
	{
		StartGame();
		AudioManager m = Manager();
		SaveScore save = Singleton<SaveScore>.Instance;
		World.Frame();
		AudioSource menu = m.GetSound(C(m, "menuSong"));
		m.PlayPopSound();
		AudioSource pop = m.GetSound(C(m, "popSound"));
		Assert.Equal(1f, pop.volume);

		save.MusicVolume = 0;
		m.AdjustVolumeSources();
		Assert.Equal(0f, menu.volume);
		// Lowering the music leaves effects at full volume, because the two settings are applied
		// separately.
		Assert.Equal(1f, pop.volume);
		World.Frame();
		// The per-frame update keeps the song at the saved music setting of 0.
		Assert.Equal(0f, menu.volume);

		save.SoundEffectsVolume = 0;
		m.AdjustVolumeSources();
		m.PlayPopSound();
		Assert.Equal(0f, pop.volume);

		save.MusicVolume = 1;
		m.AdjustVolumeSources();
		Assert.Equal(1f, menu.volume);
		World.Frame();
		// AdjustVolumeSources sets the song straight to the setting of 1, and the next frame
		// brings the menu song back to its 0.75 level.
		Assert.Equal(0.75f, menu.volume);
	}

	/// <summary>
	/// After the start: scene n holds a car with CarAudio, its clips (throttle 0.2 s) and a
	/// CarUserControl whose input the test gives, as it would.
	/// </summary>
	static CarAudio Car(int scene, CarAudio.EngineAudioOptions style)
	{
		StartGame();
		World.LoadScene(scene);
		CarAudio audio = null;
		World.Build(delegate
		{
			GameObject car = new GameObject("Car");
			audio = car.AddComponent<CarAudio>();
			// CarUserControl is kept disabled so only the values Drive writes reach the car.
			car.AddComponent<CarUserControl>().enabled = false;
			audio.engineSoundStyle = style;
			audio.ThrottleClip = Clip("throttle", 0.2f);
			audio.skidClip = Clip("skid", 1f);
			audio.StartEngine = Clip("start", 1f);
			audio.BrakeSound = Clip("brake", 1f);
		});
		return audio;
	}

	static void Drive(CarAudio audio, float throttle, int frames)
	{
		// Drive writes the input field and also calls Move itself each frame, so the car gets the
		// same throttle whichever path reads it.
		audio.GetComponent<CarUserControl>().v = throttle;
		for (int i = 0; i < frames; i++)
		{
			audio.GetComponent<CarController>().Move(0, throttle);
			World.Frame();
		}
	}

	static AudioSource S(CarAudio audio, string field) { return GetField<AudioSource>(audio, field); }

	[Fact]
	public void EngineStartsThenTheSoundsFollowTheCar()
	{
		CarAudio audio = Car(4, CarAudio.EngineAudioOptions.FourChannel);
		CarController car = audio.GetComponent<CarController>();
		World.Frame();
		AudioSource throttle = S(audio, "ThrottleSource"), skid = S(audio, "skidSource"), engine = S(audio, "EngineSource");
		Assert.Equal(4, audio.GetComponents<AudioSource>().Length);
		Assert.True(throttle.loop && skid.loop && S(audio, "BrakeSource").loop && throttle.isPlaying);
		Assert.Equal(0f, throttle.volume + skid.volume + S(audio, "BrakeSource").volume);
		Assert.Same(audio.StartEngine, engine.lastOneShot);
		Assert.Equal(0.5f, engine.volume);

		// Held back for the throttle clip's length.
		Drive(audio, 1, 8);
		Assert.Equal(0f, throttle.volume);
		Drive(audio, 1, 50);
		float low = Mathf.InverseLerp(0.2f, 0.8f, car.RevsFactor);
		// Expected throttle volume: revs are mapped from 0.2..0.8 onto 0..1 and eased out. For
		// example, RevsFactor 0.5 gives low 0.5 and a volume of 1 - 0.25 = 0.75.
		Assert.Equal(1 - (1 - low) * (1 - low), throttle.volume, 4);
		// Pitch rises from 0.25 at rest to 1.5 at SpeedFactor 1.
		Assert.Equal((1 + 5 * car.SpeedFactor) * 0.25f, throttle.pitch, 4);
		Assert.Equal(0f, skid.volume);

		Drive(audio, -1, 1);
		Assert.True(skid.volume > 0);
		// Skid volume is AvgSkid tripled less one, clamped to 0..1. AvgSkid 0.5 gives 0.5, and
		// anything up to a third gives 0.
		Assert.Equal(Mathf.Clamp01(car.AvgSkid * 3 - 1), skid.volume, 4);
	}

	[Fact]
	public void BrakeSoundAboveAFifthOfTopSpeedAndSilenceUnderAPopup()
	{
		CarAudio audio = Car(4, CarAudio.EngineAudioOptions.Simple);
		CarController car = audio.GetComponent<CarController>();
		Drive(audio, 1, 80);
		AudioSource throttle = S(audio, "ThrottleSource"), brake = S(audio, "BrakeSource"), skid = S(audio, "skidSource");
		// The Simple engine style holds the throttle at 0.8 while driving at speed.
		Assert.Equal(0.8f, throttle.volume);
		Assert.Equal(0f, brake.volume);
		Drive(audio, -1, 1);
		Assert.Equal(0.5f, brake.volume);
		Assert.True(skid.volume > 0);

		Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.Maximized);
		World.Frame();
		Assert.Equal(0f, throttle.volume + brake.volume + skid.volume);
		Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);

		Drive(audio, -1, 40);
		// Forty frames of braking leave the car below a fifth of top speed but still moving, and
		// there the brake goes silent.
		Assert.True(car.SpeedFactor < 0.2f && car.SpeedFactor > 0);
		Assert.Equal(0f, brake.volume);
	}

	[Fact]
	public void MutedEffectsKeepTheCarSilent()
	{
		CarAudio audio = Car(4, CarAudio.EngineAudioOptions.Simple);
		Singleton<SaveScore>.Instance.SoundEffectsVolume = 0;
		Drive(audio, 1, 80);
		Drive(audio, -1, 1);
		float total = 0;
		foreach (AudioSource s in audio.GetComponents<AudioSource>()) total += s.volume;
		// With the effects setting at 0, every source on the car stays silent whatever the car
		// does.
		Assert.Equal(0f, total);
	}

	[Fact]
	public void TheCustomizeSceneCarMakesNoSound()
	{
		CarAudio audio = Car(Constants.CUSTOMIZE_MENU_SCENE_NUMBER, CarAudio.EngineAudioOptions.Simple);
		World.Frames(20);
		Assert.False(audio.enabled);
		// In the customize scene, CarAudio switches itself off without making any source.
		Assert.Empty(audio.GetComponents<AudioSource>());
	}
}
