/*
 * Plays sounds by index. Each call instantiates the m_SoundPlayer prefab and gives its SoundPlayer
 * the clip from m_SoundList along with the delay, loop flag and volume; the SoundPlayer then plays
 * and removes itself. The shorter PlaySound overloads take the volume from m_SoundVolume[index],
 * so that array must cover every index used.
 */
using System;
using UnityEngine;

/// <summary>
/// Named indices into SoundManager.m_SoundList, after the last numbered index the scripts use (149,
/// the last of the crash sounds at 140 + ralratro).
/// </summary>
public enum ESOUND
{
	SOUND_GAME11 = 150,
	SOUND_GAME12 = 151,
	SOUND_CAR_HORN = 152
}

public class SoundManager : Singleton<SoundManager>
{
	public GameObject m_SoundPlayer;

	public AudioClip[] m_SoundList;

	[Range(0f, 1f)]
	public float[] m_SoundVolume;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public SoundPlayer PlaySound(int index)
	{
		return this.PlaySound(index, 0f, false, this.m_SoundVolume[index]);
	}

	public SoundPlayer PlaySound(int index, bool loop)
	{
		return this.PlaySound(index, 0f, loop, this.m_SoundVolume[index]);
	}

	public SoundPlayer PlaySound(int index, float delay)
	{
		return this.PlaySound(index, delay, false, this.m_SoundVolume[index]);
	}

	public SoundPlayer PlaySound(int index, float delay, bool loop)
	{
		return this.PlaySound(index, delay, loop, this.m_SoundVolume[index]);
	}

	public SoundPlayer PlaySound(int index, float delay, bool loop, float volume)
	{
		// A player object is created on every call; when SE_ON is 1, it is returned with none of
		// its fields set.
		GameObject player = UnityEngine.Object.Instantiate(this.m_SoundPlayer) as GameObject;
		if (PlayerPrefs.GetInt("SE_ON") == 1)
		{
			return player.GetComponent<SoundPlayer>();
		}
		player.GetComponent<SoundPlayer>().m_Clip = this.m_SoundList[index];
		player.GetComponent<SoundPlayer>().m_fDelay = delay;
		player.GetComponent<SoundPlayer>().m_bLoop = loop;
		player.GetComponent<SoundPlayer>().m_fVolume = volume;
		return player.GetComponent<SoundPlayer>();
	}

	public float GetSoundLength(int index)
	{
		// Clip length in seconds, whatever SE_ON holds.
		return this.m_SoundList[index].length;
	}
}
