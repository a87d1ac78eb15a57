/*
 * Runs one race. Start sets the lucky-item icons, starts the music and launches self-rescheduling
 * coroutines that place pooled NPC cars, coins, item groups and chase balls ahead of the player
 * car. Most of this behaviour branches on the PlayerPrefs values "GameMode" and "GameMap". Pooled
 * objects are reused by setting m_bEnabled on entries of the prefab arrays, while skill cards are
 * created with Instantiate. Update scales frame time by m_fSlowTime, drives both skill cooldown
 * buttons from one shared timer, spawns a skill card wave every 30 coins and re-arms balls in
 * modes 4 and 6. m_bStartGame and m_bEndGame gate Update, and m_bEndGame also ends the spawn
 * loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class GameManager : Singleton<GameManager> {
	
	public ObjectRalratro m_ObjectRalratro;			// 플레이어 마이카
	public GameObject[] m_CoinPrefab;			// 코인 오브젝트
	public GameObject[] m_ItemPrefab;			// 아이템 오브젝트
	public GameObject[] m_CarNPCPrefab;			// NPC 차량
	public GameObject[] m_SkillCardPrefab;   	// 스킬 카드
	public GameObject[] m_BallPrefab;			// 추적 볼
	public int m_nNPCCount;						// 차량 수
	public int m_nBallCount;					// 볼 수
	private int m_nBallIndex;
	/// <summary>
	/// Incremented after each coin row and stamped on that row's coins as CoinSet.
	/// </summary>
	private int m_nCoinSet;						// 코인 세트 수
	/// <summary>
	/// Number of skill card waves spawned so far, compared against the coin count divided by 30.
	/// </summary>
	private int m_nSkillCardSet;
	public bool m_bStartGame;
	public bool m_bEndGame;
	public AudioSource m_Audio;
	public AudioClip[] m_BGM;
	public UISprite[] m_SkillCooldown;
	public UILabel[] m_SkillNumber;
	/// <summary>
	/// Starts at 10 so both skills become usable at the first moment the timer passes 10. Using
	/// either skill resets it to 0, which puts both on cooldown.
	/// </summary>
	private float m_fSkillTimer = 10.0f;
	/// <summary>
	/// Recomputed every frame, even before the game starts or after it ends.
	/// </summary>
	public float m_fDeltaTime;
	public float m_fSlowTime = 1.0f;
	/// <summary>
	/// In mode 6 this allows only one delayed InitialBall at a time; InitialBall clears it when it
	/// places the ball.
	/// </summary>
	private bool m_bBallInit;
	public bool m_bRankingMode;
	public UISprite[] m_InstantIcon;

	void Start () {
		
		// The icon number is padded to three digits, so 7 becomes "lobyscene_lucky_007".
		m_InstantIcon[0].spriteName = "lobyscene_lucky_" + Singleton<RalratroData>.Instance.m_nInstantIcon[0].ToString("000");
		m_InstantIcon[1].spriteName = "lobyscene_lucky_" + Singleton<RalratroData>.Instance.m_nInstantIcon[1].ToString("000");
		m_InstantIcon[2].spriteName = "lobyscene_lucky_" + Singleton<RalratroData>.Instance.m_nInstantIcon[2].ToString("000");
		StartCoroutine(PlayBGM(1.1f));
		
		StartCoroutine(InstantiateNPC(0.5f));		// 초기 차량 생성
		StartCoroutine(InstantiateCoin(3.0f));		// 초기 코인 생성
		
		// In mode 4 the first ball is placed at once instead of waiting for Update.
		if(PlayerPrefs.GetInt("GameMode") == 4)
		{
			StartCoroutine(InitialBall(0.0f, m_BallPrefab[0]));
		}
	}
	
	void Update () {
		
		m_fDeltaTime = Time.deltaTime * m_fSlowTime;

		// Lowers the music once the game ends. This runs before the start and end check, so it
		// applies every frame after the end.
		if(m_bEndGame)
			m_Audio.volume = 0.3f;
		
		// 게임이 시작되지 않았으면 업데이트 중지
		if(!m_bStartGame || m_bEndGame)
			return;
		
		// 스킬 타이머
		m_fSkillTimer = m_fSkillTimer + Time.deltaTime;
		// The fill is 1 - timer × 0.1, clamped to 0..1, so at 4 seconds it reads 0.6 and it
		// reaches 0 at 10 seconds. With no skill charges left it stays full. The timer advances by
		// unscaled Time.deltaTime.
		if(m_ObjectRalratro.m_nSkillCount1 == 0)
		{
			m_SkillCooldown[0].fillAmount = 1;
		}
		else
		{
			m_SkillCooldown[0].fillAmount = Mathf.Clamp(1-(m_fSkillTimer * 0.1f),0,1);
		}
		
		// The button can be pressed only when the fill is exactly 0, which means the timer has
		// reached 10.
		if(m_SkillCooldown[0].fillAmount == 0)
		{
			m_SkillCooldown[0].collider.enabled = true;
		}
		else
		{
			m_SkillCooldown[0].collider.enabled = false;
		}
		m_SkillNumber[0].text = m_ObjectRalratro.m_nSkillCount1.ToString();
		
		
		if(m_ObjectRalratro.m_nSkillCount2 == 0)
		{
			m_SkillCooldown[1].fillAmount = 1;
		}
		else
		{
			m_SkillCooldown[1].fillAmount = Mathf.Clamp(1-(m_fSkillTimer * 0.1f),0,1);
		}
		
		if(m_SkillCooldown[1].fillAmount == 0)
		{
			m_SkillCooldown[1].collider.enabled = true;
		}
		else
		{
			m_SkillCooldown[1].collider.enabled = false;
		}
		m_SkillNumber[1].text = m_ObjectRalratro.m_nSkillCount2.ToString();
		
		// 스킬 카드 생성
		int unit = 30;
		// A wave fires when the whole number of coins / 30 equals the next set number. At 30 coins
		// the set goes from 0 to 1, and at 60 coins from 1 to 2.
		if( (m_ObjectRalratro.m_nCoinCount / unit) == (m_nSkillCardSet+1) )
		{
			m_nSkillCardSet++;
			StartCoroutine(InstantiateSkillCard(0.0f));
		}
		
		if(PlayerPrefs.GetInt("GameMode") == 4)
		{
			// Mode 4 keeps ball 0 in play at all times and adds ball 1 while the car is boosting.
			if(!m_BallPrefab[0].GetComponent<ObjectBall>().m_bEnabled)
			{
				StartCoroutine(InitialBall(0.0f, m_BallPrefab[0]));
			}
			
			if(m_ObjectRalratro.m_bBoostermode)
			{
				if(!m_BallPrefab[1].GetComponent<ObjectBall>().m_bEnabled)
				{
					StartCoroutine(InitialBall(0.0f, m_BallPrefab[1]));
				}
			}
		}
		
		// Mode 6 brings ball 0 back after a random delay of 10 to 39 seconds, because the integer
		// Range(0,30) yields 0..29.
		if(PlayerPrefs.GetInt("GameMode") == 6 && !m_bBallInit)
		{
			if(!m_BallPrefab[0].GetComponent<ObjectBall>().m_bEnabled)
			{
				m_bBallInit = true;
				StartCoroutine(InitialBall(UnityEngine.Random.Range(0,30) + 10.0f, m_BallPrefab[0]));
			}
		}
	}
	
	IEnumerator PlayBGM(float sec)
	{
		yield return new WaitForSeconds(sec);
		
		// bgm play
		m_Audio.clip = m_BGM[PlayerPrefs.GetInt("GameMap")];
		// The map index picks both the music clip and its volume. Maps 1 and 2 also start an extra
		// sound through SoundManager.
		switch(PlayerPrefs.GetInt("GameMap"))
		{
		case 0:
			m_Audio.volume = 0.8f;
			break;
		case 1:
			m_Audio.volume = 0.6f;
			Singleton<SoundManager>.Instance.PlaySound((int)ESOUND.SOUND_GAME11,true);
			break;
		case 2:
			m_Audio.volume = 0.8f;
			Singleton<SoundManager>.Instance.PlaySound((int)ESOUND.SOUND_GAME12,true);
			break;
		case 3:
			m_Audio.volume = 0.7f;
			break;
		}
		
		if(!m_Audio.isPlaying)
		{
			// Music starts only when "BGM_ON" is 0.
			if(PlayerPrefs.GetInt("BGM_ON") == 0)
			{
				m_Audio.Play();
			}
		}
	}
	IEnumerator InitialBall(float sec, GameObject ball) // 초기 볼 배치
	{
		yield return new WaitForSeconds(sec);
		
		// Cleared here so mode 6 can schedule the ball again once it is disabled.
		m_bBallInit = false;
		
		// Puts the ball in the centre, 35 units ahead of the player car.
		ball.transform.localPosition = new Vector3(0.0f, 0.1f, m_ObjectRalratro.transform.localPosition.z + 35);
		ball.GetComponent<ObjectBall>().m_bEnabled = true;
	}
	
	IEnumerator InstantiateNPC(float sec) // NPC 차량 생성
	{
		yield return new WaitForSeconds(sec);
		int select = -1;
		
		// Counts active cars by starting from 20 and subtracting each disabled pool entry, so the
		// result equals the number of active cars only when the pool holds 20 entries. select
		// becomes the first free entry.
		m_nNPCCount = 20;
		for(int i = 0;i < m_CarNPCPrefab.Length;i++)
		{
			if(!m_CarNPCPrefab[i].GetComponent<ObjectNPC>().m_bEnabled)
			{
				m_nNPCCount--;
				
				if(select == -1)
					select = i;
			}
		}
		
		// Caps active cars per mode at 12 for mode 2, 8 for mode 3, 14 for mode 4, 4 for mode 5
		// and 8 otherwise. A car is placed only when there are fewer active cars than the cap and
		// a free entry exists.
		int LimitNPCCount = 0;
		if(PlayerPrefs.GetInt("GameMode") == 2)
		{
			LimitNPCCount = 12;
		}
		else
		if(PlayerPrefs.GetInt("GameMode") == 3)
		{
			LimitNPCCount = 8;
		}
		else
		if(PlayerPrefs.GetInt("GameMode") == 4)
		{
			LimitNPCCount = 14;
		}
		else
		if(PlayerPrefs.GetInt("GameMode") == 5)
		{
			LimitNPCCount = 4;
		}
		else
		{
			LimitNPCCount = 8;
		}
		
		if(m_nNPCCount < LimitNPCCount)
		{
			if(select != -1)
			{
				GameObject newCar = m_CarNPCPrefab[select];
				// The car spawns 70 units ahead in mode 2 and 45 units ahead otherwise, in a
				// random lane from 0 to 4.
				newCar.transform.localPosition = new Vector3(0.0f, 0.0f,m_ObjectRalratro.transform.localPosition.z + (PlayerPrefs.GetInt("GameMode") == 2 ? 70 : 45));
				
				int line = UnityEngine.Random.Range(0,5);
				
				// Before the game starts, no car is placed in lane 2.
				if(!m_bStartGame && line == 2)
				{
					line = 1;
				}
				
				newCar.GetComponent<ObjectNPC>().m_loLineNum = line;
				newCar.GetComponent<ObjectNPC>().m_bEnabled = true;
				
				// 아이템 차선 배치
				if(PlayerPrefs.GetInt("GameMode") == 1)
				{
					// In mode 1 there is a 1-in-3 chance of adding an item group. The search looks
					// for the first block of four aligned entries (0–3, 4–7 and so on) that are
					// all free, and the count resets at every multiple of 4. For example, if
					// entries 4..7 are free, count reaches 4 at i=7 and selectItem is 4.
					if(UnityEngine.Random.Range(0,3) == 0)
					{
						int count = 0;
						int selectItem = -1;
						
						for(int i = 0;i < m_ItemPrefab.Length;i++)
						{
							if(i % 4 == 0)
								count = 0;
							
							if(!m_ItemPrefab[i].GetComponent<ObjectItem>().m_bEnabled)
								count++;
							
							if(count == 4)
							{
								selectItem = (i-3);
								break;
							}
						}
						
						if(selectItem != -1)
						{
							int dir = UnityEngine.Random.Range(0,2)==0?1:-1;							
							
							Vector3 pos = new Vector3(0.0f, 0.0f, m_ObjectRalratro.transform.localPosition.z + 45);
							
							for(int i = 0;i < 4;i++)
							{
								GameObject item = m_ItemPrefab[i + selectItem];
								item.transform.localPosition = pos;
								item.GetComponent<ObjectItem>().m_Target = newCar.GetComponent<ObjectBase>();
								// The four items get grades 1..4, or -1..-4 when dir is -1, and
								// all of them follow the new car.
								item.GetComponent<ObjectItem>().m_nGradeIndex = (i+1) * dir;
								item.GetComponent<ObjectItem>().m_bEnabled = true;
							}
						}
					}
				}
				
				// chase
				if(PlayerPrefs.GetInt("GameMode") == 2)
				{
					// In mode 2 half of the new cars become targets, or every new car while
					// boosting.
					if(UnityEngine.Random.Range(0,2) == 0 || m_ObjectRalratro.m_bBoostermode)
					{
						newCar.GetComponent<ObjectNPC>().m_bTarget = true;
					}
				}
				
				// chase2
				if(PlayerPrefs.GetInt("GameMode") == 3)
				{
					// In mode 3, when fewer than three pool entries are flagged as targets, the
					// new car has a 50% chance of becoming one. Boosting always flags it.
					int targetCount = 0;
					for(int i = 0; i < m_CarNPCPrefab.Length; i++)
					{
						if(m_CarNPCPrefab[i].GetComponent<ObjectNPC>().m_bTarget)
							targetCount++;
					}
					
					if(targetCount < 3)
					{
						if( (UnityEngine.Random.Range(0,2) == 0))
						{
							newCar.GetComponent<ObjectNPC>().m_bTarget = true;
						}
					}
					
					// if the situation just booster fill then All Auto Chase
					if(m_ObjectRalratro.m_bBoostermode)
					{
						newCar.GetComponent<ObjectNPC>().m_bTarget = true;
					}
				}
				
				// Airplane
				if(PlayerPrefs.GetInt("GameMode") == 5)
				{
					newCar.GetComponent<ObjectNPC>().m_bTarget = true;
				}
				
				// Premium
				if(PlayerPrefs.GetInt("GameMode") == 6)
				{
					int targetCount = 0;
					for(int i = 0; i < m_CarNPCPrefab.Length; i++)
					{
						if(m_CarNPCPrefab[i].GetComponent<ObjectNPC>().m_bTarget)
							targetCount++;
					}
					
					// In mode 6 the car becomes a target with a 1-in-8 chance when fewer than
					// three are flagged. Otherwise a separate 1-in-8 roll places a group of three
					// items, found in aligned blocks of three.
					if(targetCount < 3 && (UnityEngine.Random.Range(0,8) == 0))
					{
						newCar.GetComponent<ObjectNPC>().m_bTarget = true;
					}
					// 아이템 차선 배치
					else if(UnityEngine.Random.Range(0,8) == 0)
					{
						int count = 0;
						int selectItem = -1;
						
						for(int i = 0;i < m_ItemPrefab.Length;i++)
						{
							if(i % 3 == 0)
								count = 0;
							
							if(!m_ItemPrefab[i].GetComponent<ObjectItem>().m_bEnabled)
								count++;
							
							if(count == 3)
							{
								selectItem = (i-2);
								break;
							}
						}
						
						if(selectItem != -1)
						{
							int dir = UnityEngine.Random.Range(0,2)==0?1:-1;							
							
							Vector3 pos = new Vector3(0.0f, 0.0f, m_ObjectRalratro.transform.localPosition.z + 45);
							
							for(int i = 0;i < 3;i++)
							{
								GameObject item = m_ItemPrefab[i + selectItem];
								item.transform.localPosition = pos;
								item.GetComponent<ObjectItem>().m_Target = newCar.GetComponent<ObjectBase>();
								item.GetComponent<ObjectItem>().m_nGradeIndex = (i+1) * dir;
								item.GetComponent<ObjectItem>().m_bEnabled = true;
							}
						}
					}
				}
			}
		}
		
		if(!m_bEndGame)
		{
			// This condition is the same as mode ≥ 2. There the next delay is 0.9 - speed × 0.0025
			// + clamp((10 - active) × 0.075, 0, 0.75), clamped to 0..0.9. At speed 200 with 6
			// active cars that gives 0.9 - 0.5 + 0.3 = 0.7 seconds.
			if(PlayerPrefs.GetInt("GameMode") >= 2 || PlayerPrefs.GetInt("GameMode") == 4)
			{
				StartCoroutine(InstantiateNPC(Mathf.Clamp(0.9f - (m_ObjectRalratro.GetSpeed() * 0.0025f) + Mathf.Clamp((10 - m_nNPCCount) * 0.075f,0,0.75f), 0, 0.9f)));
			}
			else
			{
				// In modes 0 and 1 the delay is 2 - speed × 0.0025, clamped to 1..2, so speed 200
				// gives 1.5 seconds.
				StartCoroutine(InstantiateNPC(Mathf.Clamp(2 - (m_ObjectRalratro.GetSpeed() * 0.0025f),1, 2)));
			}
		}
	}
	
	IEnumerator InstantiateCoin(float sec) // 코인 생성
	{
		yield return new WaitForSeconds(sec);
		if(!m_bEndGame)
		{
			int count = 0;
			for(int i = 0;i < m_CoinPrefab.Length;i++)
			{
				if(!m_CoinPrefab[i].GetComponent<ObjectCoin>().m_bEnabled)
					count++;
			}
			
			// A new row is placed only when every coin in the pool is free; otherwise the check
			// runs again in 0.5 seconds. The row uses the first ten entries, placed from 50 units
			// ahead in steps of 1.5, ending at 63.5.
			if(count == m_CoinPrefab.Length)
			{
				int line = UnityEngine.Random.Range(0,5);
				
				Vector3 pos = new Vector3(0.0f, 0.0f, m_ObjectRalratro.transform.localPosition.z + 50);
				for (int n = 0; n < 10; ++n) {
					
					if(PlayerPrefs.GetInt("GameMode") == 5 && n == 5)
					{
						// In mode 5 the lane can shift by one halfway through the row, within the
						// 0 to 4 lanes.
						line = Mathf.Clamp(line + UnityEngine.Random.Range(-1,2), 0, 4);
					}
					
					GameObject coin = m_CoinPrefab[n];
					coin.transform.localPosition = pos + new Vector3(0.0f,0.0f,(n * 1.5f));
					coin.GetComponent<ObjectCoin>().m_bEnabled = true;
					coin.GetComponent<ObjectCoin>().CoinLine = line;
					coin.GetComponent<ObjectCoin>().CoinSet = m_nCoinSet;
				}
				
				m_nCoinSet++;
				
				// The next row comes after 8 seconds in mode 2, 0.5 seconds in mode 5 and 4
				// seconds in the other listed modes. For any mode outside 0–6 nothing is scheduled
				// and the loop stops.
				switch(PlayerPrefs.GetInt("GameMode"))
				{
				case 0:
				case 1:
				case 3:
				case 4:
				case 6:
					StartCoroutine(InstantiateCoin(4.0f));
					break;
				case 2:
					StartCoroutine(InstantiateCoin(8.0f));
					break;
				case 5:
					StartCoroutine(InstantiateCoin(0.5f));
					break;
				}
			}
			else
			{
				StartCoroutine(InstantiateCoin(0.5f));
			}
		}
	}
	
	IEnumerator InstantiateSkillCard(float sec) // 스킬 카드 생성
	{
		yield return new WaitForSeconds(sec);
		
		// While GetTransform() tests true the check repeats every second. Otherwise three cards
		// are created in lanes 0, 2 and 4, each picked at random from the first two prefabs.
		if(m_ObjectRalratro.GetTransform())
		{
			StartCoroutine(InstantiateSkillCard(1.0f));
		}
		else
		{
			for(int i = 0;i < 3;i++)
			{
				GameObject newCard = Instantiate(m_SkillCardPrefab[UnityEngine.Random.Range(0,2)]) as GameObject;
				newCard.transform.localPosition = new Vector3(0.0f, 0.1f,m_ObjectRalratro.transform.localPosition.z + 50);
				newCard.GetComponent<ObjectSkillCard>().m_nLine = i*2;
			}
		}
	}
	
	// 슬로우 스킬
	void PlaySkill1()
	{
		// Works only during play with a charge left and the shared timer above 10. It resets the
		// slow factor and the timer shared with PlaySkill2.
		if(!m_bStartGame || m_bEndGame)
			return;
		
		if(m_ObjectRalratro.m_nSkillCount1 != 0 && m_fSkillTimer > 10)
		{
			m_fSlowTime = 1;
			m_fSkillTimer = 0;
			m_ObjectRalratro.PlaySkill1();
		}
	}
	
	// 추월 스킬
	void PlaySkill2()
	{
		if(!m_bStartGame || m_bEndGame)
			return;
		
		// Uses the same gate and the same shared timer as PlaySkill1, so using either skill puts
		// both on cooldown.
		if(m_ObjectRalratro.m_nSkillCount2 != 0 && m_fSkillTimer > 10)
		{
			m_fSlowTime = 1;
			m_fSkillTimer = 0;
			m_ObjectRalratro.PlaySkill2();
		}
	}
	
	void CarHorn()
	{
		Singleton<SoundManager>.Instance.PlaySound((int)ESOUND.SOUND_CAR_HORN);
	}
}
