/*
 * Slides a popup and its dimmed background in and out with 0.2 s tweens run by the shared
 * TweenManager. Start parks the popup at m_OffPosition. PopupOn grows it to full scale at the
 * local origin and dims the background to 0.75 alpha. PopupOff shrinks it back to m_OffPosition
 * and clears the background.
 */
using UnityEngine;

public class PopupControl : MonoBehaviour
{
	public enum ePOPUP_RESULT : int
	{
		IDLE,

		OK,
		NO,
	}
	
	public ePOPUP_RESULT m_eResult = ePOPUP_RESULT.IDLE;

	public GameObject m_PopupObject;
	public GameObject m_PopupBG;

	public Vector3 m_OffPosition;

	void Start()
	{
		m_PopupObject.transform.localPosition = m_OffPosition;
	}

	public void PopupOn()
	{
		const float SEC = 0.2f;
		
		Singleton<TweenManager>.Instance.TABegin(m_PopupObject, SEC, 1f);
		Singleton<TweenManager>.Instance.TSBegin(m_PopupObject, SEC, Vector3.one);
		Singleton<TweenManager>.Instance.TPBegin(m_PopupObject, SEC, Vector3.zero);
		
		Singleton<TweenManager>.Instance.TABegin(m_PopupBG, SEC, 0.75f);
	}

	public void PopupOff()
	{
		// Closing is recorded as OK before the tweens start, so a caller polling m_eResult sees it
		// at once.
		m_eResult = ePOPUP_RESULT.OK;

		const float SEC = 0.2f;

		Singleton<TweenManager>.Instance.TABegin(m_PopupObject, SEC, 1f);
		Singleton<TweenManager>.Instance.TSBegin(m_PopupObject, SEC, Vector3.zero);
		Singleton<TweenManager>.Instance.TPBegin(m_PopupObject, SEC, m_OffPosition);
		
		Singleton<TweenManager>.Instance.TABegin(m_PopupBG, SEC, 0f);
	}
}
