/*
 * Runs a three-column slot reel for a stage bonus. Update waits until LobbyControl reaches
 * LUCKY_SELECT, then Init lays out the reels, and GetItem picks the whole outcome before anything
 * spins. Update then animates the spin from one shared timer, lights the column effects and shows
 * the result panel. NextStep pays the reward into PlayerPrefs and hands the lobby to READY_STAGE.
 * m_nStage, m_Reward and m_bPrize carry state between these steps, and m_RewardList,
 * m_nBonusItemIcon and m_BonusItemList share one reward id numbering.
 */
using UnityEngine;

public class BonusGame : MonoBehaviour
{
	public LobbyControl m_LobbyControl;

	public bool m_bEnabled;
	/// <summary>
	/// Nine reel cells, three per column: 0-2 are column 0, 3-5 column 1 and 6-8 column 2. The
	/// third cell of each column is the one that lands on the result.
	/// </summary>
	public Transform[] m_ItemObject;
	public GameObject[] m_ItemEffect;

	public GameObject m_BackGroundEffect;

	private bool m_bReelStart = false;
	/// <summary>
	/// Grows by 25 units per second while spinning, so the stop at 90 units comes after about 3.6
	/// seconds; every phase of the spin is keyed to this value.
	/// </summary>
	private float m_fReelTimer = 0f;

	/// <summary>
	/// True only when all three entries of m_Reward match; it picks the jackpot effect, the result
	/// text and what NextStep pays.
	/// </summary>
	private bool m_bPrize = false;

	public GameObject[] m_Button;

	// 결과 : 보상지 BG
	public GameObject m_RewardBG;
	// 결과 : 보상 아이콘 이미지
	public UISprite m_RewardIcon;
	// 결과 : 보상 안내 레이블
	public UILabel[] m_RewardLabel;

	private int m_nStage;
	/// <summary>
	/// One reward id per column, chosen in GetItem and shown on that column's landing cell.
	/// </summary>
	private int[] m_Reward = new int[3];

	/// <summary>
	/// Indexed by reward id, the same id used for icon sprites and m_BonusItemList. Cubes, gold and
	/// minerals hold the amount to add; card ids hold the bit index set in RalratroInventory.
	/// </summary>
	private static int[] m_RewardList = new int[]
	{
		// 큐브 * 2
		1, 2,
		// 골드 * 12
		100, 1000, 1500, 200, 2000, 300, 3000, 4000,
		4500, 500, 6000, 8000,
		// 미네랄 * 4
		1, 2, 3, 5,
		// 신뢰도 B급 * 4
		12, 18, 27, 15,
		// 신뢰도 A급 * 3, 골드 * 2, 미네랄 * 1, 신뢰도 A급 * 4
		4, 7,
		1, 10000, 12000, 10, 13, 19, 22, 10,
	};
	/// <summary>
	/// Seven groups of eight reward ids, one group per stage, where entry stage*8+k is slot k.
	/// GetItem and the reel only draw slots 1 to 7. BonusInfo holds identical rows, so a change
	/// here must be made there too.
	/// </summary>
	private static int[] m_nBonusItemIcon = new int[]
	{
		// 스테이지1 보상목록
		0,1,2,5,7,11,3,14,
		// 스테이지2 보상목록
		0,1,3,4,6,15,18,19,
		// 스테이지3 보상목록
		0,1,6,8,9,16,20,21,
		// 스테이지4 보상목록
		0,1,8,10,12,16,17,22,
		// 스테이지5 보상목록
		0,1,9,12,13,17,23,24,
		// 스테이지6 보상목록
		0,1,12,13,25,27,28,29,
		// 스테이지7 보상목록
		0,1,13,25,26,27,30,31,
	};
	/// <summary>
	/// Result text indexed by reward id, in the same order as m_RewardList.
	/// </summary>
	private static string[] m_BonusItemList = new string[]
	{
		"큐브 +1",
		"큐브 +2",
		"골드 +100",
		"골드 +1,000",
		"골드 +1,500",
		"골드 +200",
		"골드 +2,000",
		"골드 +300",
		"골드 +3,000",
		"골드 +4,000",
		"골드 +4,500",
		"골드 +500",
		"골드 +6,000",
		"골드 +8,000",
		"미네랄 +1",
		"미네랄 +2",
		"미네랄 +3",
		"미네랄 +5",
		"테로 B급",
		"베노사 B급",
		"나백작 B급",
		"윙톡 B급",
		"타나토스 A급",
		"타이탄 A급",
		"에반 A급",
		"골드 +10,000",
		"골드 +12,000",
		"미네랄 +10",
		"테로 A급",
		"베노사 A급",
		"킹죠스 A급",
		"피닉스 A급"
	};

	void Init()
	{
		m_bEnabled = true;
		// PlayStage 35 to 41 map to groups 0 to 6; other values index outside the 56-entry tables.
		m_nStage = PlayerPrefs.GetInt("PlayStage") - 35;
		// Only button 0 is clickable until the result appears.
		m_Button[0].GetComponent<Collider>().enabled = true;
		m_Button[1].GetComponent<Collider>().enabled = false;

		m_bPrize = false;
		m_bReelStart = false;
		m_fReelTimer = 0f;
		m_Reward[0] = 0;
		m_Reward[1] = 0;
		m_Reward[2] = 0;

		Singleton<TweenManager>.Instance.TABegin(m_RewardBG, 0.2f, 0f);
		Singleton<TweenManager>.Instance.TSBegin(m_RewardBG, 0.2f, Vector3.zero);

		// Cells in each column are stacked 210 apart (-210, 0, 210), so one wrap of the reel spans
		// 630.
		for (int i = 0; i < m_ItemObject.Length; i++)
		{
			switch (i)
			{
				case 0: case 3: case 6: m_ItemObject[i].localPosition = new Vector3(0f, -210f, 0f); break;
				case 1: case 4: case 7: m_ItemObject[i].localPosition = new Vector3(0f, 0f, 0f); break;
				case 2: case 5: case 8: m_ItemObject[i].localPosition = new Vector3(0f, 210f, 0f); break;
			}
		}
		// Idle reels show slot 1 above and below a fixed middle sprite.
		m_ItemObject[0].GetComponent<UISprite>().spriteName = "lobyscene_bonus_" + m_nBonusItemIcon[1 + m_nStage * 8].ToString("000");
		m_ItemObject[1].GetComponent<UISprite>().spriteName = "lobyscene_lucky_030";
		m_ItemObject[2].GetComponent<UISprite>().spriteName = "lobyscene_bonus_" + m_nBonusItemIcon[1 + m_nStage * 8].ToString("000");

		m_ItemObject[3].GetComponent<UISprite>().spriteName = "lobyscene_bonus_" + m_nBonusItemIcon[1 + m_nStage * 8].ToString("000");
		m_ItemObject[4].GetComponent<UISprite>().spriteName = "lobyscene_lucky_030";
		m_ItemObject[5].GetComponent<UISprite>().spriteName = "lobyscene_bonus_" + m_nBonusItemIcon[1 + m_nStage * 8].ToString("000");

		m_ItemObject[6].GetComponent<UISprite>().spriteName = "lobyscene_bonus_" + m_nBonusItemIcon[1 + m_nStage * 8].ToString("000");
		m_ItemObject[7].GetComponent<UISprite>().spriteName = "lobyscene_lucky_030";
		m_ItemObject[8].GetComponent<UISprite>().spriteName = "lobyscene_bonus_" + m_nBonusItemIcon[1 + m_nStage * 8].ToString("000");

		// An effect holds a TweenAlpha only if a previous spin lit it, so only those effects are
		// reset.
		foreach (GameObject go in m_ItemEffect)
		{
			if (go.GetComponent<TweenAlpha>() != null)
			{
				Destroy(go.GetComponent<TweenAlpha>());
				go.GetComponent<UISprite>().alpha = 0f;
				go.SetActive(false);
			}
		}
		if (m_BackGroundEffect.GetComponent<TweenAlpha>() != null)
		{
			Destroy(m_BackGroundEffect.GetComponent<TweenAlpha>());
			m_BackGroundEffect.GetComponent<UITexture>().alpha = 0.25f;
			m_BackGroundEffect.SetActive(false);
		}
	}

	void Update()
	{
		if (m_bEnabled == false)
		{
			// Init runs in the same frame the lobby switches to LUCKY_SELECT, and the spin code
			// below continues in that frame.
			if (m_LobbyControl.m_nLobbyState == LobbyControl.STATE.LUCKY_SELECT) Init();
			else return;
		}
		if (m_bReelStart == true)
		{
			m_fReelTimer += Time.deltaTime*25;

			for (int i = 0; i < 9; i++)
			{
				// Column c = i/3 starts moving once the timer passes c*4, so the three columns
				// start at 0, 4 and 8 units.
				if (m_fReelTimer > (i / 3) * 4)
				{
					// Before 45 + c*6 units, or while the landing cell is still above center, the
					// column falls by the timer value each frame and so speeds up. After that each
					// cell moves by a quarter of the landing cell's offset, easing it onto y 0: a
					// landing cell at -40 lifts the column by 10.
					if (m_fReelTimer < 45 + (i / 3) * 6 || m_ItemObject[(i / 3) * 3 + 2].localPosition.y > 0f) m_ItemObject[i].localPosition -= new Vector3(0f, m_fReelTimer);
					else m_ItemObject[i].localPosition -= Vector3.Lerp(m_ItemObject[(i / 3) * 3 + 2].localPosition, Vector3.zero, 0.75f);
				}
				// A cell that drops below -210 wraps to the top with a random slot 1-7 icon. After
				// 35 + c*6 units the wrapping landing cell (i%3 == 2) gets m_Reward[c] instead, so
				// the result ends up in the center.
				if (m_ItemObject[i].localPosition.y < -210f)
				{
					m_ItemObject[i].localPosition += new Vector3(0f, 630f);
					m_ItemObject[i].GetComponent<UISprite>().spriteName = "lobyscene_bonus_" + m_nBonusItemIcon[UnityEngine.Random.Range(0, 7) + 1 + m_nStage * 8].ToString("000");
					if (i == ((i / 3) * 3 + 2) && m_fReelTimer > 35 + (i / 3) * 6) m_ItemObject[i].GetComponent<UISprite>().spriteName = "lobyscene_bonus_" + m_Reward[(i / 3)].ToString("000");
				}
			}

			for (int i = 0; i < 3; i++)
			{
				// Lights each column's effect at 48, 54 and 60 units. TABegin leaves a TweenAlpha
				// on the object, so the null check lets each effect fire once per spin.
				if (m_fReelTimer > 48 + i*6 && m_ItemEffect[i].GetComponent<TweenAlpha>() == null)
				{
					m_ItemEffect[i].SetActive(true);
					Singleton<SoundManager>.Instance.PlaySound(8);
					Singleton<TweenManager>.Instance.TABegin(m_ItemEffect[i], 0.2f, 1f, UITweener.Method.EaseInOut);
				}
			}

			// Jackpot only: after 65 units the background pulses in ping-pong and turns 2 degrees
			// each frame.
			if (m_bPrize == true && m_fReelTimer > 65)
			{
				if (m_BackGroundEffect.GetComponent<TweenAlpha>() == null)
				{
					Singleton<SoundManager>.Instance.PlaySound(9);
					m_BackGroundEffect.SetActive(true);
					Singleton<TweenManager>.Instance.TABegin(m_BackGroundEffect, 0.05f, 0f, UITweener.Method.EaseInOut);
					m_BackGroundEffect.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
				}
				m_BackGroundEffect.transform.Rotate(0f, 0f, 2f);
			}
			
			// At 70 units the result panel opens and button 1 becomes clickable; the collider
			// check makes this block run once.
			if(m_fReelTimer > 70f && m_Button[1].GetComponent<Collider>().enabled == false)
			{
				m_Button[1].GetComponent<Collider>().enabled = true;
				// 잭팟 꽝 효과
				if (m_bPrize == false) Singleton<SoundManager>.Instance.PlaySound(10);
				// A miss shows the slot-0 icon and the participation message, which matches the
				// one cube NextStep grants.
				if (m_bPrize == false)
				{
					m_RewardIcon.spriteName = "lobyscene_bonus_000";
					m_RewardLabel[0].text = "다음기회에~~";
					m_RewardLabel[1].text = "참가 보상으로 큐브를 획득하셨습니다.";
				}
				else
				{
					m_RewardIcon.spriteName = "lobyscene_bonus_" + m_Reward[0].ToString("000");
					m_RewardLabel[0].text = "축하합니다!!";
					m_RewardLabel[1].text = m_BonusItemList[m_Reward[0]] + " 상품을 획득하셨습니다.";
				}

				Singleton<TweenManager>.Instance.TABegin(m_RewardBG, 0.2f, 1f);
				Singleton<TweenManager>.Instance.TSBegin(m_RewardBG, 0.2f, Vector3.one);
			}
			// At 90 units the reel stops. Button 0 stays disabled, so another spin needs Init.
			if (m_fReelTimer > 90)
			{
				m_bReelStart = false;
				m_fReelTimer = 0f;
				if (m_BackGroundEffect.GetComponent<TweenAlpha>() != null)
				{
					Destroy(m_BackGroundEffect.GetComponent<TweenAlpha>());
					m_BackGroundEffect.GetComponent<UITexture>().alpha = 0.25f;
					m_BackGroundEffect.SetActive(false);
				}
			}
		}
	}

	void GetItem() // 보상받기 버튼
	{
		// Both buttons are locked for the spin; Update re-enables only button 1.
		m_Button[0].collider.enabled = false;
		m_Button[1].collider.enabled = false;

		if (m_bReelStart == false)
		{
			m_bReelStart = true;

			// Roll 0-99. 2% gives slot 7, 3% slot 6, 4% slot 5, 6% slot 4, 9% slot 3, 14% slot 2
			// and 22% slot 1, each on all three columns. In the remaining 40% each column draws
			// its own slot and can still match by chance. Example: group 0 with roll 3 gives slot
			// 6, id 3, "골드 +1,000".
			int nRandom = UnityEngine.Random.Range(0, 100);
			
			if (nRandom < 2) { for (int i = 0; i < 3; i++)m_Reward[i] = m_nBonusItemIcon[7 + m_nStage * 8]; }
			else if (nRandom < 5) { for (int i = 0; i < 3; i++)m_Reward[i] = m_nBonusItemIcon[6 + m_nStage * 8]; }
			else if (nRandom < 9) { for (int i = 0; i < 3; i++)m_Reward[i] = m_nBonusItemIcon[5 + m_nStage * 8]; }
			else if (nRandom < 15) { for (int i = 0; i < 3; i++)m_Reward[i] = m_nBonusItemIcon[4 + m_nStage * 8]; }
			else if (nRandom < 24) { for (int i = 0; i < 3; i++)m_Reward[i] = m_nBonusItemIcon[3 + m_nStage * 8]; }
			else if (nRandom < 38) { for (int i = 0; i < 3; i++)m_Reward[i] = m_nBonusItemIcon[2 + m_nStage * 8]; }
			else if (nRandom < 60) { for (int i = 0; i < 3; i++)m_Reward[i] = m_nBonusItemIcon[1 + m_nStage * 8]; }
			else { for (int i = 0; i < 3; i++)m_Reward[i] = m_nBonusItemIcon[UnityEngine.Random.Range(0, 7) + 1 + m_nStage * 8]; }

			if (m_Reward[0] == m_Reward[1] && m_Reward[0] == m_Reward[2] && m_Reward[1] == m_Reward[2]) m_bPrize = true;
			else m_bPrize = false;

			Singleton<SoundManager>.Instance.PlaySound(7);
		}
	}

	void NextStep()
	{
		// Id ranges: below 2 is cube, 2-13 gold, 14-17 mineral, 18-24 a card bit, 25-26 gold, 27
		// mineral and 28 up a card bit. The amount or bit comes from m_RewardList, so id 3 adds
		// 1000 Gold.
		if (m_bPrize == true)
		{
			if (m_Reward[0] < 25)
			{
				if (m_Reward[0] < 2) //큐브
				{
					PlayerPrefs.SetInt("Cube", Mathf.Clamp(PlayerPrefs.GetInt("Cube") + m_RewardList[m_Reward[0]], 0, int.MaxValue));
				}
				else if (m_Reward[0] < 14) //골드
				{
					PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + m_RewardList[m_Reward[0]], 0, int.MaxValue));
				}
				else if (m_Reward[0] < 18) //미네랄
				{
					PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + m_RewardList[m_Reward[0]], 0, int.MaxValue));
				}
				else // 신뢰도 B급, A급
				{
					int nRalratroInventory = PlayerPrefs.GetInt("RalratroInventory");
					// Card rewards turn on one bit of the RalratroInventory bitmask; setting it
					// again for a card already owned changes nothing.
					nRalratroInventory |= 1 << m_RewardList[m_Reward[0]];
					PlayerPrefs.SetInt("RalratroInventory", nRalratroInventory);
				}
			}
			else if (m_Reward[0] < 27) // 골드
			{
				PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + m_RewardList[m_Reward[0]], 0, int.MaxValue));
			}
			else if (m_Reward[0] < 28) // 미네랄
			{
				PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + m_RewardList[m_Reward[0]], 0, int.MaxValue));
			}
			else // 신뢰도 A급
			{
				int nRalratroInventory = PlayerPrefs.GetInt("RalratroInventory");
				nRalratroInventory |= 1 << m_RewardList[m_Reward[0]];
				PlayerPrefs.SetInt("RalratroInventory", nRalratroInventory);
			}
		}
		else
		{
			// A miss pays one Cube.
			PlayerPrefs.SetInt("Cube", Mathf.Clamp(PlayerPrefs.GetInt("Cube") + 1, 0, int.MaxValue));
		}
		

		// Init resets the reels but sets m_bEnabled true, so the flag is cleared afterwards to
		// make Update wait for the next LUCKY_SELECT.
		Init();

		m_bEnabled = false;
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_LobbyControl.SetState(LobbyControl.STATE.READY_STAGE);
	}
}
