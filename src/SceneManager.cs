/*
 * Fades each scene in and out through a full-screen sprite and fits the NGUI root's height to the
 * screen. Start shows the sprite opaque and eases it to transparent over 0.3 s. Each Load method
 * first tweens the sprite back to opaque, then starts a coroutine that waits and begins an
 * asynchronous load of the named or indexed scene.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : Singleton<SceneManager>
{
	public GameObject m_FadeSprite;

	void Start()
	{
		// Fade Sprite Setting
	 	m_FadeSprite.GetComponent<UISprite>().alpha = 1f;
	 	TweenAlpha.Begin(m_FadeSprite, 0.3f, 0f).method = UITweener.Method.EaseOut;

		// The height is scaled so the UI stays 1280 units wide: a 1920×1080 screen gives ceil(1080
		// × 1280 / 1920) = 720.
		transform.root.GetComponentInChildren<UIRoot>().manualHeight = Mathf.CeilToInt(Screen.height * (1280f / Screen.width));
	 }
 	 
 	 // 해상도 관련 Scene마다 호출해줘야한다
	 IEnumerator HeightControl(float sec) { yield return new WaitForSeconds(sec); transform.root.GetComponentInChildren<UIRoot>().manualHeight = Mathf.CeilToInt(Screen.height * (1280f / Screen.width)); StartCoroutine(HeightControl(0.1f)); }
	
	void Update()
	{
	}

	#region Load Scene

	public void LoadMainScene ()
	{
		Singleton<TweenManager>.Instance.TABegin(m_FadeSprite, 0.2f, 1f);
		
		StartCoroutine(LoadScene(0.2f, "Lobby"));
	}

	public void LoadMainScene(float sec)
	{
		Singleton<TweenManager>.Instance.TABegin(m_FadeSprite, 0.2f, 0.2f, 1f);
		
		StartCoroutine(LoadScene(sec, "Lobby"));
	}

	public void LoadGameScene()
	{
		Singleton<TweenManager>.Instance.TABegin(m_FadeSprite, 0.2f, 1f);

		StartCoroutine(LoadScene(0.2f, "MapB"));
	}

	public void LoadResultScene()
	{
		Singleton<TweenManager>.Instance.TABegin(m_FadeSprite, 0.2f, 1f);

		StartCoroutine(LoadScene(0.2f, "4. ResultScene"));
	}

	public void LoadScene(int index)
	{
  	  TweenAlpha.Begin(m_FadeSprite, 0.1f, 1f).method = UITweener.Method.EaseOut;

		StartCoroutine(LoadScene(0.2f, index));
	}

	/// <summary>
	/// The wait gives the fade time to play before the load begins; the returned async operation is
	/// not kept.
	/// </summary>
	IEnumerator LoadScene(float sec, int index) { yield return new WaitForSeconds(sec); Application.LoadLevelAsync(index); }
	
	IEnumerator LoadScene(float sec, string name) { yield return new WaitForSeconds(sec); Application.LoadLevelAsync(name); }

	#endregion
}
