/*
 * Shows a message popup, either as a notice with a single button or as a yes/no choice that runs a
 * stored callback when confirmed. Each setup fills the label, picks which buttons are visible and
 * tweens the window and its backdrop in over 0.2 s. OK and NO play a sound and then tween both
 * back out.
 */
using UnityEngine;

public class MiniPopup : MonoBehaviour {

	public delegate void onCompleteDele();
	private onCompleteDele m_onCompleteDele;
	public GameObject m_PopupWindow;
	
	public GameObject m_PopupBG;
	public UILabel m_PopupLabel;
	public GameObject[] m_PopupBTN;
	
	public void SetupPopup(string _str)
	{
		m_PopupLabel.text = _str;
		m_PopupBTN[0].SetActive(false);
		m_PopupBTN[1].SetActive(false);
		m_PopupBTN[2].SetActive(true);
		PopupOn();
	}
	
	public void SetupPopup(string _str, onCompleteDele _onCompleteDele)
	{
		m_onCompleteDele = _onCompleteDele;
		
		m_PopupLabel.text = _str;
		m_PopupBTN[0].SetActive(true);
		m_PopupBTN[1].SetActive(true);
		m_PopupBTN[2].SetActive(false);
		PopupOn();
	}
	
	public void OK()
	{
		Singleton<SoundManager>.Instance.PlaySound(5);
		
		// Only the two-argument SetupPopup assigns this callback, so OK runs whichever callback
		// that overload stored last.
		m_onCompleteDele();
		
		PopupOff();
	}
	
	public void NO()
	{
		Singleton<SoundManager>.Instance.PlaySound(5);
		
		PopupOff();
	}

	public void PopupOn()
	{
		TweenScale.Begin(m_PopupWindow, 0.2f, Vector3.one);
		TweenAlpha.Begin(m_PopupWindow, 0.2f, 1f);
		TweenAlpha.Begin(m_PopupBG, 0.2f, 0.75f);
	}
	
	public void PopupOff()
	{
		TweenScale.Begin(m_PopupWindow, 0.2f, Vector3.zero);
		TweenAlpha.Begin(m_PopupWindow, 0.2f, 0f);
		TweenAlpha.Begin(m_PopupBG, 0.2f, 0f);
	}
}
