/*
 * Plays a four-step start countdown, then lets the game begin. Each second shows the next
 * m_StartCount entry, which fades in and later out through two chained coroutines. After the
 * fourth step, m_bStartGame is set.
 */
using UnityEngine;
using System.Collections;

public class GameUIManager : MonoBehaviour 
{
	public GameObject[] m_StartCount;
	int m_StartState = 0;
	float m_StartTimer = -0.8f;

	void Start () 
	{

	}

	void Update () 
	{
		m_StartTimer += Time.deltaTime;
		// The timer starts at -0.8, so the first step comes 1.8 s in; subtracting 1 keeps the
		// leftover time.
		if(m_StartTimer > 1)
		{
			m_StartTimer--;
			if(m_StartState < 4)
			{
				Singleton<SoundManager>.Instance.PlaySound(m_StartState == 3 ? 14 : 9);
				StartCoroutine(FadeInUI(0, m_StartState == 3 ? 1 : 0.7f, m_StartCount[m_StartState++]));
			}
			if(m_StartState == 4)
			{
				Singleton<GameManager>.Instance.m_bStartGame = true;
			}
		}
	}
	
	IEnumerator FadeInUI(float sec, float delay, GameObject go)
	{
		yield return new WaitForSeconds(sec);
		
		Singleton<TweenManager>.Instance.TABegin(go, 0.2f, 1);
		Singleton<TweenManager>.Instance.TSBegin(go, 0.2f, Vector3.one);
		StartCoroutine(FadeOutUI(delay, go));
	}
	IEnumerator FadeOutUI(float sec, GameObject go)
	{
		yield return new WaitForSeconds(sec);
		
		Singleton<TweenManager>.Instance.TABegin(go, 0.2f, 0);
		Singleton<TweenManager>.Instance.TSBegin(go, 0.2f, Vector3.one*2);
	}
}
