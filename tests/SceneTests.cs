/*
 * Checks SoundManager, Singleton and RalratroData on bare scenes registered with PlayerLoop,
 * stepping time and frames by hand instead of through the host runner. SoundScene is the shared
 * scene builder: it names the first clip in the sound list and gives it a 0.5s length, so playback
 * start and end can be timed.
 */
using UnityEngine;
using Xunit;

/// <summary>The game's scripts run by the player: sounds, singletons and what outlives a scene load.</summary>
public class SceneTests
{
	static void SoundScene()
	{
		AudioClip click = Host.Scenes.Sound().m_SoundList[0];
		click.name = "click";
		click.length = 0.5f;
	}

	[Fact]
	public void SoundPlaysAfterItsDelayAndGoesWhenItsClipEnds()
	{
		Fresh.Player();
		PlayerLoop.RegisterScene("Sound", SoundScene);
		PlayerLoop.LoadScene("Sound");
		SoundPlayer player = Singleton<SoundManager>.Instance.PlaySound(0, 0.2f);
		AudioSource audio = player.GetComponent<AudioSource>();
		// With a 0.2s delay, the sound is silent at 0.1s and playing at 0.3s. Its player object is
		// destroyed by 0.9s, after the 0.5s clip has ended.
		PlayerLoop.Run(0.1f);
		Assert.False(audio.isPlaying);
		PlayerLoop.Run(0.2f);
		Assert.True(audio.isPlaying);
		Assert.Equal("click", audio.clip.name);
		PlayerLoop.Run(0.6f);
		Assert.True(player == null);
	}

	[Fact]
	public void NoSoundPlaysWithEffectsOff()
	{
		Fresh.Player();
		PlayerLoop.RegisterScene("Sound", SoundScene);
		PlayerLoop.LoadScene("Sound");
		// SE_ON=1 turns effects off. The player gets no clip, never plays, and is gone one frame
		// later.
		PlayerPrefs.SetInt("SE_ON", 1);
		SoundPlayer player = Singleton<SoundManager>.Instance.PlaySound(0);
		AudioSource audio = player.GetComponent<AudioSource>();
		PlayerLoop.Frame();
		Assert.False(audio.isPlaying);
		Assert.Null(audio.clip);
		PlayerLoop.Frame();
		Assert.True(player == null);
	}

	[Fact]
	public void SingletonFindsTheScenesObjectCreatesOneAndFindsAnewAfterALoad()
	{
		Fresh.Player();
		SoundManager first = null;
		PlayerLoop.RegisterScene("Sound", () => { SoundScene(); first = Object.FindObjectOfType<SoundManager>(); });
		PlayerLoop.RegisterScene("Empty", () => { });
		PlayerLoop.LoadScene("Sound");
		// Singleton returns the scene's own object. After an empty scene loads, it creates one
		// named SoundManager and keeps returning it until the next load, where it finds the new
		// scene's object.
		Assert.Same(first, Singleton<SoundManager>.Instance);

		PlayerLoop.LoadScene("Empty");
		Assert.True(first == null);
		SoundManager made = Singleton<SoundManager>.Instance;
		Assert.Equal("SoundManager", made.name);
		Assert.Same(made, Singleton<SoundManager>.Instance);

		PlayerLoop.LoadScene("Sound");
		Assert.Same(first, Singleton<SoundManager>.Instance);
	}

	[Fact]
	public void RalratroDataOutlivesASceneLoadWhileTheSceneGoes()
	{
		Fresh.Player();
		PlayerLoop.RegisterScene("Sound", SoundScene);
		PlayerLoop.RegisterScene("Empty", () => { });
		PlayerLoop.LoadScene("Sound");
		RalratroData data = Singleton<RalratroData>.Instance;
		SoundManager sound = Singleton<SoundManager>.Instance;
		PlayerPrefs.SetInt("PlayStage", 7);
		// The load takes effect on the next frame. SoundManager is then destroyed while
		// RalratroData survives as the same instance, and one frame later it reads PlayStage as 7.
		Application.LoadLevel("Empty");
		PlayerLoop.Frame();
		Assert.True(sound == null);
		Assert.True(data != null);
		Assert.Same(data, Singleton<RalratroData>.Instance);
		PlayerLoop.Frame();
		Assert.Equal(7, data.m_nPlayStage);
	}
}
