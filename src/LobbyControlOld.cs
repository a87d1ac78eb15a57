/*
 * Drives a lobby flow of stage pick, mecha pick and a two-press start. Horizontal drags, tracked
 * by Update between the Press and Release handlers, rotate a four-card stage carousel or a
 * three-model mecha carousel. StageSelect stores a GameMode for the centred card and swaps to the
 * mecha panel, while BackStep undoes that step or the ready state. TransformMacard toggles between
 * robot and vehicle views, and the second StartGame press saves the selected mecha and loads MapB
 * after 1.3 s. StartGame2 skips the picks, taking GameMode from a button's name and picking a
 * random mecha.
 */
using UnityEngine;
using System.Collections;

// 게임 시작 화면을 조작하는 클래스
public class LobbyControlOld : MonoBehaviour 
{
	public GameObject[] StageList;						// Layer 관리를 위한 Stage 넘버링에 따른 위젯 목록
	/// <summary>
	/// Kept in 0 to 3 by the pick methods; StageSelect maps it to a GameMode.
	/// </summary>
	private int m_nSelectStage;							// 현재 선택된 스테이지 번호
	private bool m_bStagePress;							// 스테이지를 창을 누르고 있나
	
	public GameObject m_Robot;							// 메카드가 변신하기 전 로봇 모드 여부
	public GameObject m_Vehicle;						// 메카드가 변신하기 전 차량 모드 여부
	public GameObject[] RalratroRobotList;				// 로봇 모드 화면에 나오는 메카드들의 목록
	public GameObject[] RalratroVehicleList;				// 차량 모드 화면에 나오는 메카드들의 목록
	/// <summary>
	/// The picks keep it in 0 to 2 and every list lookup takes it modulo 3; StartGame2 may store 0
	/// to 9.
	/// </summary>
	private int m_nSelectRalratro;						// 현재 선택된 메카드 번호
	private bool m_bRalratroPress;						// 메카드를 창을 누르고 있나
	
	private float m_fFirstX;							// 이전 마우스의 X 좌표(Touch의 position – TouchphaseEnded의 position)
	
	public GameObject m_StartButton;					// 게임시작에 대한 확인 버튼
	
	private bool m_bIsReady;							// 준비 버튼을 통해 게임을 시작할 준비가 되었나?
	public GameObject[] m_InfoPanel;					// 게임을 시작하기 준비할 동안 사라지는 패널
	
	public GameObject m_StageObject;					// 스테이지 선택 패널
	public GameObject m_RalratroObject;					// 메카드 선택 패널
	
	public GameObject m_Ralratro;							// 메카드 제거
	public GameObject m_RalratroBG;						// 메카드 백그라운드 제거
	
	public GameObject m_fxTransform;					// 변신 이펙트
	
	/// <summary>
	/// Set once by StartGame2, so repeated presses start only one load.
	/// </summary>
	private bool m_bStartGame;							// 게임 시작했는?
	
	// 게임 시작
	void StartGame2(GameObject go)
	{
		if(!m_bStartGame)
		{
			m_bStartGame = true;
			// The button's object name must be an integer, or int.Parse throws.
			int nMode = int.Parse(go.name);
			PlayerPrefs.SetInt("GameMode", nMode);
			PlayerPrefs.SetInt("GameMap", Random.Range(0, 4));
			m_nSelectRalratro = Random.Range(0, 10);
			Debug.Log(m_nSelectRalratro);
			Singleton<SoundManager>.Instance.PlaySound(2);
			StartCoroutine(StartGame());
		}
	}
	
	void Start()
	{
	}
	
	// 업데이트
	void Update () 
	{
		if(m_bStagePress)
		{
			// A drag wider than 15% of the screen steps one card and moves the anchor to the
			// pointer, so a long drag steps again for each further 15%. Right drags call
			// StagePickR and left drags call StagePickL.
			if(Input.mousePosition.x - m_fFirstX > (Screen.width * 0.15f))
			{
				StagePickR();
				m_fFirstX = Input.mousePosition.x;
			}
			else if(m_fFirstX - Input.mousePosition.x > (Screen.width * 0.15f))
			{
				StagePickL();
				m_fFirstX = Input.mousePosition.x;
			}
		}
		if(m_bRalratroPress)
		{
			// Mecha drags need 20% of the screen width per step.
			if(Input.mousePosition.x - m_fFirstX > (Screen.width * 0.2f))
			{
				RalratroPickR();
				m_fFirstX = Input.mousePosition.x;
			}
			else if(m_fFirstX - Input.mousePosition.x > (Screen.width * 0.2f))
			{
				RalratroPickL();
				m_fFirstX = Input.mousePosition.x;
			}
		}
	}
	
	// 스테이지 선택/메카드 선택 -> 한단계 전으로 복귀
	void BackStep()
	{
		if(!m_bIsReady)
		{
			// Returns the centred card from the 1.5 scale that StageSelect gave it.
			Singleton<TweenManager>.Instance.TSBegin(StageList[m_nSelectStage % 4], 0.2f, Vector3.one * 1f);
			// Deactivation switches the mecha panel off only after the 0.2 s fade below has
			// finished.
			StartCoroutine(Deactivation(m_RalratroObject));
		
			m_StageObject.SetActive(true);
			m_Ralratro.SetActive(false);
			m_RalratroBG.SetActive(false);
		
			Singleton<TweenManager>.Instance.TABegin(m_StageObject, 0.2f, 1f);
			Singleton<TweenManager>.Instance.TABegin(m_RalratroObject, 0.2f, 0f);
		}
		else 
		{
			// Undoes StartGame's ready step: the two info panels swap back to their positions, and
			// the start button and third panel fade out.
			m_bIsReady = false;
			Singleton<TweenManager>.Instance.TABegin(m_StartButton, 0.2f, 0);
			Singleton<TweenManager>.Instance.TPBegin(m_InfoPanel[0], 0.2f, new Vector3(-424f, -36f, 0f));
			Singleton<TweenManager>.Instance.TPBegin(m_InfoPanel[1], 0.2f, new Vector3(-850f, -36f, 0f));
			Singleton<TweenManager>.Instance.TABegin(m_InfoPanel[2], 0.2f, 0);
		}
		
		Singleton<SoundManager>.Instance.PlaySound(0);
	}
	
	// 게임 시작 버튼을 누른 순간 스테이지 선택 / 메카드 선택 화면 패널이 사라짐
	void StartGame(GameObject go)
	{
		if(!m_bIsReady)
		{	
			m_bIsReady = true;
			Singleton<TweenManager>.Instance.TABegin(m_StartButton, 0.2f, 1);
			Singleton<TweenManager>.Instance.TPBegin(m_InfoPanel[0], 0.2f, new Vector3(-850f, -36f, 0f));
			Singleton<TweenManager>.Instance.TPBegin(m_InfoPanel[1], 0.2f, new Vector3(-424f, -36f, 0f));
			Singleton<TweenManager>.Instance.TABegin(m_InfoPanel[2], 0.2f, 1);

			Singleton<SoundManager>.Instance.PlaySound(0);
		}
		else
		{
			// On the second press the button's collider is switched off, so the button can't start
			// another load.
			go.collider.enabled = false;
			Singleton<SoundManager>.Instance.PlaySound(2);
			StartCoroutine(StartGame());
		}
	}
	
	// 게임 시작
	IEnumerator StartGame()
	{
		yield return new WaitForSeconds(1.3f);
		// Only the mecha index is saved here; GameMode was saved earlier by StageSelect or
		// StartGame2.
		PlayerPrefs.SetInt("Ralratro", m_nSelectRalratro);
		Application.LoadLevel("MapB");
	}
	
	// 선택된 스테이지를 설정한 상태로 다음 단계로 이동
	void StageSelect()
	{
		// Stage to GameMode: 0 gives 2, 1 gives 1, 2 gives 3, 3 gives 0.
		switch(m_nSelectStage)
		{
			case 0:	PlayerPrefs.SetInt("GameMode", 2);
					break;
			case 1:	PlayerPrefs.SetInt("GameMode", 1);
					break;
			case 2:	PlayerPrefs.SetInt("GameMode", 3);
					break;
			case 3: PlayerPrefs.SetInt("GameMode", 0);
					break;
		}
		Singleton<TweenManager>.Instance.TSBegin(StageList[m_nSelectStage % 4], 0.2f, Vector3.one * 1.5f);
		StartCoroutine(Deactivation(m_StageObject));
		
		m_RalratroObject.SetActive(true);
		m_Ralratro.SetActive(true);
		m_RalratroBG.SetActive(true);
		
		Singleton<TweenManager>.Instance.TABegin(m_StageObject, 0.2f, 0f);
		Singleton<TweenManager>.Instance.TABegin(m_RalratroObject, 0.2f, 1f);
		
		Singleton<SoundManager>.Instance.PlaySound(0);
	}
	
	// 딜레이를 고려해 게임 오브젝트를 끔
	IEnumerator Deactivation(GameObject go)
	{
		// The 0.3 s wait outlasts the 0.2 s fades started along with this call.
		yield return new WaitForSeconds(0.3f);
		// A panel that BackStep or StageSelect showed again meanwhile stays on: m_Ralratro is shown
		// exactly while the vehicle panel is the current one.
		if((go == m_RalratroObject) != m_Ralratro.activeSelf)
			go.SetActive(false);
	}
	
	// 메카드 변신
	void TransformMacard()
	{
		m_Robot.SetActive(!m_Robot.activeSelf);
		m_Vehicle.SetActive(!m_Vehicle.activeSelf);
		
		// Snaps models to the layout in both views, with the selected one at x 0, the next at -2
		// and the other at +2, so the newly shown view starts aligned.
		RalratroRobotList[m_nSelectRalratro % 3].transform.localPosition = new Vector3(0f, 0f, 0f);
		RalratroRobotList[(m_nSelectRalratro + 1) % 3].transform.localPosition = new Vector3(-2f, 0f, 0f);
		RalratroRobotList[(m_nSelectRalratro + 2) % 3].transform.localPosition = new Vector3(2f, 0f, 0f);
		RalratroVehicleList[m_nSelectRalratro % 3].transform.localPosition = new Vector3(0f, 0f, 0f);
		RalratroVehicleList[(m_nSelectRalratro + 1) % 3].transform.localPosition = new Vector3(-2f, 0f, 0f);
		RalratroVehicleList[(m_nSelectRalratro + 2) % 3].transform.localPosition = new Vector3(2f, 0f, 0f);
		
		// The effect becomes a child of m_Ralratro on layer 11. Only its direct children get the
		// layer, and AutoDestroyer removes the effect after 2 s.
		GameObject effect = Instantiate(m_fxTransform) as GameObject;
		effect.transform.parent = m_Ralratro.transform;
		effect.layer = 11;
		for(int i = 0; i < effect.transform.childCount; ++i) effect.transform.GetChild(i).gameObject.layer = 11;
		effect.transform.localPosition = new Vector3(0f, -0.2199828f, 1.299997f);
		effect.transform.localScale = Vector3.one * 0.7f;
		effect.AddComponent<AutoDestroyer>().DELAY = 2f;
		
		Singleton<SoundManager>.Instance.PlaySound(3);
	}
	
	/// <summary>
	/// Records the pointer x where a mecha drag starts, which Update measures against.
	/// </summary>
	void MacardPress()
	{
		m_bRalratroPress = true;
		m_fFirstX = Input.mousePosition.x;
	}
	
	// 메카드에 대한 터치 입력이 끝남
	void MacardRelease()
	{
		m_bRalratroPress = false;
		m_fFirstX = 0f;
	}
	
	// 메카드 우로 이동
	void RalratroPickL()
	{		
		// All models snap to the layout first, so each slide starts from x 0, -2 and +2 whatever
		// earlier tweens left.
		RalratroRobotList[m_nSelectRalratro % 3].transform.localPosition = new Vector3(0f, 0f, 0f);
		RalratroRobotList[(m_nSelectRalratro + 1) % 3].transform.localPosition = new Vector3(-2f, 0f, 0f);
		RalratroRobotList[(m_nSelectRalratro + 2) % 3].transform.localPosition = new Vector3(2f, 0f, 0f);
		RalratroVehicleList[m_nSelectRalratro % 3].transform.localPosition = new Vector3(0f, 0f, 0f);
		RalratroVehicleList[(m_nSelectRalratro + 1) % 3].transform.localPosition = new Vector3(-2f, 0f, 0f);
		RalratroVehicleList[(m_nSelectRalratro + 2) % 3].transform.localPosition = new Vector3(2f, 0f, 0f);
		
		// Only the visible view slides: the selected model moves to +2 and the next one from -2 to
		// the centre. The index then advances, so 2 becomes 0.
		if(m_Robot.activeSelf)
		{
			Singleton<TweenManager>.Instance.TPBegin(RalratroRobotList[m_nSelectRalratro % 3], 0.3f, new Vector3(2f, 0f, 0f));
			Singleton<TweenManager>.Instance.TPBegin(RalratroRobotList[(m_nSelectRalratro + 1) % 3], 0.3f, new Vector3(0f, 0f, 0f));
		}
		if(m_Vehicle.activeSelf)
		{
			Singleton<TweenManager>.Instance.TPBegin(RalratroVehicleList[m_nSelectRalratro % 3], 0.3f, new Vector3(2f, 0f, 0f));
			Singleton<TweenManager>.Instance.TPBegin(RalratroVehicleList[(m_nSelectRalratro + 1) % 3], 0.3f, new Vector3(0f, 0f, 0f));
		}
		
		m_nSelectRalratro = (m_nSelectRalratro + 1) % 3;
		
		Singleton<SoundManager>.Instance.PlaySound(0);
		Singleton<SoundManager>.Instance.PlaySound(1);
	}
	
	// 메카드 좌로 이동
	void RalratroPickR()
	{
		RalratroRobotList[m_nSelectRalratro % 3].transform.localPosition = new Vector3(0f, 0f, 0f);
		RalratroRobotList[(m_nSelectRalratro + 1) % 3].transform.localPosition = new Vector3(-2f, 0f, 0f);
		RalratroRobotList[(m_nSelectRalratro + 2) % 3].transform.localPosition = new Vector3(2f, 0f, 0f);
		RalratroVehicleList[m_nSelectRalratro % 3].transform.localPosition = new Vector3(0f, 0f, 0f);
		RalratroVehicleList[(m_nSelectRalratro + 1) % 3].transform.localPosition = new Vector3(-2f, 0f, 0f);
		RalratroVehicleList[(m_nSelectRalratro + 2) % 3].transform.localPosition = new Vector3(2f, 0f, 0f);
		
		if(m_Robot.activeSelf)
		{
			// The selected model slides to -2 and the one at +2 moves to the centre. The index
			// steps back by adding 2 modulo 3, so 0 becomes 2.
			Singleton<TweenManager>.Instance.TPBegin(RalratroRobotList[m_nSelectRalratro % 3], 0.3f, new Vector3(-2f, 0f, 0f));
			Singleton<TweenManager>.Instance.TPBegin(RalratroRobotList[(m_nSelectRalratro + 2) % 3], 0.3f, new Vector3(0f, 0f, 0f));
		}
		if(m_Vehicle.activeSelf)
		{
			Singleton<TweenManager>.Instance.TPBegin(RalratroVehicleList[m_nSelectRalratro % 3], 0.3f, new Vector3(-2f, 0f, 0f));
			Singleton<TweenManager>.Instance.TPBegin(RalratroVehicleList[(m_nSelectRalratro + 2) % 3], 0.3f, new Vector3(0f, 0f, 0f));
		}
		
		m_nSelectRalratro = (m_nSelectRalratro + 2) % 3;
		
		Singleton<SoundManager>.Instance.PlaySound(0);
		Singleton<SoundManager>.Instance.PlaySound(1);
	}
	
	// 스테이지 창을 누르는 순간
	void StagePress()
	{
		m_bStagePress = true;
		m_fFirstX = Input.mousePosition.x;
	}
	
	// 스테이지에 대한 터치 입력이 끝남
	void StageRelease()
	{
		m_bStagePress = false;
		m_fFirstX = 0f;
	}
		
	// 카드 우로 이동
	void StagePickL()
	{
		// Draw order is set from the old selection: the selected card on top, then next, then
		// previous, then the opposite card.
		StageList[m_nSelectStage % 4].GetComponent<UISprite>().depth = 103;
		StageList[(m_nSelectStage + 1) % 4].GetComponent<UISprite>().depth = 102;
		StageList[(m_nSelectStage + 2) % 4].GetComponent<UISprite>().depth = 100;
		StageList[(m_nSelectStage + 3) % 4].GetComponent<UISprite>().depth = 101;
		
		// In this layout next sits left at -260, previous sits right at 260, and the opposite card
		// is hidden at the centre with alpha 0 and scale 0.5. Moving left brings previous to the
		// centre at full size, sends the selected card left, hides next and shows the opposite
		// card on the right.
		Singleton<TweenManager>.Instance.TPBegin(StageList[m_nSelectStage % 4], 0.3f, new Vector3(-260f, 104f, 0f));
		Singleton<TweenManager>.Instance.TPBegin(StageList[(m_nSelectStage + 1) % 4], 0.3f, new Vector3(0f, 104f, 0f));
		Singleton<TweenManager>.Instance.TPBegin(StageList[(m_nSelectStage + 2) % 4], 0.3f, new Vector3(260f, 104f, 0f));
		Singleton<TweenManager>.Instance.TPBegin(StageList[(m_nSelectStage + 3) % 4], 0.3f, new Vector3(0f, 104f, 0f));
			
		Singleton<TweenManager>.Instance.TABegin(StageList[m_nSelectStage % 4], 0.3f, 0.5f);
		Singleton<TweenManager>.Instance.TABegin(StageList[(m_nSelectStage + 1) % 4], 0.3f, 0f);
		Singleton<TweenManager>.Instance.TABegin(StageList[(m_nSelectStage + 2) % 4], 0.3f, 0.5f);
		Singleton<TweenManager>.Instance.TABegin(StageList[(m_nSelectStage + 3) % 4], 0.3f, 1f);
		
		Singleton<TweenManager>.Instance.TSBegin(StageList[m_nSelectStage % 4], 0.3f, Vector3.one * 0.7f);
		Singleton<TweenManager>.Instance.TSBegin(StageList[(m_nSelectStage + 1) % 4], 0.3f, Vector3.one * 0.5f);
		Singleton<TweenManager>.Instance.TSBegin(StageList[(m_nSelectStage + 2) % 4], 0.3f, Vector3.one * 0.7f);
		Singleton<TweenManager>.Instance.TSBegin(StageList[(m_nSelectStage + 3) % 4], 0.3f, Vector3.one);
		
		// Adding 3 modulo 4 steps back, so 0 becomes 3.
		m_nSelectStage = (m_nSelectStage + 3) % 4;
		
		Singleton<SoundManager>.Instance.PlaySound(0);
		Singleton<SoundManager>.Instance.PlaySound(1);
	}
	
	// 카드 좌로 이동
	void StagePickR()
	{
		StageList[m_nSelectStage % 4].GetComponent<UISprite>().depth = 103;
		StageList[(m_nSelectStage + 1) % 4].GetComponent<UISprite>().depth = 102;
		StageList[(m_nSelectStage + 2) % 4].GetComponent<UISprite>().depth = 100;
		StageList[(m_nSelectStage + 3) % 4].GetComponent<UISprite>().depth = 101;
		
		// Mirrors StagePickL: the selected card goes right, next comes from the left to the
		// centre, the opposite card goes out to the left, and previous is hidden at the centre
		// with a 0.1 s fade.
		Singleton<TweenManager>.Instance.TPBegin(StageList[m_nSelectStage % 4], 0.3f, new Vector3(260f, 104f, 0f));
		Singleton<TweenManager>.Instance.TPBegin(StageList[(m_nSelectStage + 1) % 4], 0.3f, new Vector3(0f, 104f, 0f));
		Singleton<TweenManager>.Instance.TPBegin(StageList[(m_nSelectStage + 2) % 4], 0.3f, new Vector3(-260f, 104f, 0f));
		Singleton<TweenManager>.Instance.TPBegin(StageList[(m_nSelectStage + 3) % 4], 0.3f, new Vector3(0f, 104f, 0f));
			
		Singleton<TweenManager>.Instance.TABegin(StageList[m_nSelectStage % 4], 0.3f, 0.5f);
		Singleton<TweenManager>.Instance.TABegin(StageList[(m_nSelectStage + 1) % 4], 0.3f, 1f);
		Singleton<TweenManager>.Instance.TABegin(StageList[(m_nSelectStage + 2) % 4], 0.3f, 0.5f);
		Singleton<TweenManager>.Instance.TABegin(StageList[(m_nSelectStage + 3) % 4], 0.1f, 0f);
		
		Singleton<TweenManager>.Instance.TSBegin(StageList[m_nSelectStage % 4], 0.3f, Vector3.one * 0.7f);
		Singleton<TweenManager>.Instance.TSBegin(StageList[(m_nSelectStage + 1) % 4], 0.3f, Vector3.one);
		Singleton<TweenManager>.Instance.TSBegin(StageList[(m_nSelectStage + 2) % 4], 0.3f, Vector3.one * 0.7f);
		Singleton<TweenManager>.Instance.TSBegin(StageList[(m_nSelectStage + 3) % 4], 0.3f, Vector3.one * 0.5f);
		
		// Steps forward, so 0 becomes 1 and 3 becomes 0.
		m_nSelectStage = (m_nSelectStage + 1) % 4;
		
		Singleton<SoundManager>.Instance.PlaySound(0);
		Singleton<SoundManager>.Instance.PlaySound(1);
	}
}
