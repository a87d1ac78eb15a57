/*
 * While NGUI reports the button held, each frame of a running game turns m_ObjectRalratro left or
 * right, chosen by m_bIsLeft.
 */
using UnityEngine;

public class InputButton : MonoBehaviour 
{
	public bool m_bIsLeft;

	public bool m_nIsPressed = false;

	void Update()
	{
		if(!(Singleton<GameManager>.Instance.m_bStartGame && !Singleton<GameManager>.Instance.m_bEndGame))
			return;

		if(m_nIsPressed) 
		{
			if(m_bIsLeft) Singleton<GameManager>.Instance.m_ObjectRalratro.TurnLeft();
			 else Singleton<GameManager>.Instance.m_ObjectRalratro.TurnRight();
		}
	}
	//implement with NGUI
	
	void OnPress (bool isPressed)
	{
		if (isPressed) m_nIsPressed = true;
		else m_nIsPressed = false;
	}
	
}
