/*
 * Plays one clip after m_fDelay seconds, counted from Start, and then destroys its own object once
 * playback has stopped. SoundManager sets the fields right after instantiation, so they are in
 * place before Start.
 */
using System;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
	public AudioSource m_Audio;

	public AudioClip m_Clip;

	public float m_fDelay;

	public float m_fVolume;

	public bool m_bLoop;

	private bool m_bActive;

	private bool m_bPause;

	private float m_fCreatedTime;

	private void Start()
	{
		this.m_Audio = base.GetComponent<AudioSource>();
		this.m_fCreatedTime = Time.time;
	}

	private void Update()
	{
		// While paused, neither the delayed start nor the self-destroy runs, so a paused player
		// stays alive. A looping clip keeps isPlaying true and is never destroyed here.
		if (!this.m_bActive && !this.m_bPause && this.m_fDelay <= Time.time - this.m_fCreatedTime)
		{
			this.m_bActive = true;
			this.m_Audio.clip = this.m_Clip;
			this.m_Audio.loop = this.m_bLoop;
			this.m_Audio.volume = this.m_fVolume;
			this.m_Audio.Play();
		}
		if (this.m_bActive && !this.m_bPause && !this.m_Audio.isPlaying)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void PauseSound()
	{
		if (!this.m_bPause)
		{
			this.m_bPause = true;
			this.m_Audio.Pause();
		}
	}

	public void PlaySound()
	{
		if (this.m_bPause)
		{
			this.m_bPause = false;
			this.m_Audio.Play();
		}
	}

	/// <summary>
	/// Skips any remaining delay by starting at once, then seeks to t seconds.
	/// </summary>
	public void SetTime(float t)
	{
		if (!this.m_bActive)
		{
			this.m_bActive = true;
			this.m_Audio.clip = this.m_Clip;
			this.m_Audio.loop = this.m_bLoop;
			this.m_Audio.volume = this.m_fVolume;
			this.m_Audio.Play();
		}
		this.m_Audio.time = t;
	}
}
