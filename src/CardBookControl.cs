/*
 * Builds a card book of 20 pages with 12 cards each. init folds every inventory card into per-page
 * bitmask keys "CardBookNNN" in PlayerPrefs. SetCardList draws one page from those keys, using
 * shader 0 for owned cards and shader 1 otherwise, and fills the count labels. NextList and
 * PrevList move between pages with wrap-around.
 */
using UnityEngine;

public class CardBookControl : MonoBehaviour
{
	public int m_nCurrMeard;

	public UITexture[] m_CardImage;
	public Shader[] m_CardShader;

	public UILabel[] m_InfoLabel;

	void Start()
	{
		init();
	}

	public void init()
	{
		for (int i = 0; i < PlayerPrefs.GetInt("Card"); i++)
		{
			int nCard = PlayerPrefs.GetInt("CardInventory" + i.ToString("000"));
			// Strips offsets from the card number, each at most once and in descending order:
			// 510005 becomes 10005, then 5.
			if (nCard >= 500000) nCard -= 500000;
			if (nCard >= 400000) nCard -= 400000;
			if (nCard >= 300000) nCard -= 300000;
			if (nCard >= 200000) nCard -= 200000;
			if (nCard >= 100000) nCard -= 100000;
			if (nCard >= 10000) nCard -= 10000;

			// C# masks an int shift count to its low five bits, so card 40 sets bit 8 of page key
			// 3. SetCardList reads with the same shift, so the two agree.
			PlayerPrefs.SetInt("CardBook" + ((nCard) / 12).ToString("000"), (1 << nCard) | PlayerPrefs.GetInt("CardBook" + ((nCard) / 12).ToString("000")));
		}
		SetCardList(m_nCurrMeard);
	}

	void Update() { }
	
	void NextList()
	{
		Singleton<SoundManager>.Instance.PlaySound(5);
		// Wraps 19 to 0, and in PrevList 0 to 19.
		m_nCurrMeard = (20 + (m_nCurrMeard + 1)) % 20;
		SetCardList(m_nCurrMeard);
	}
	void PrevList()
	{
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_nCurrMeard = (20 + (m_nCurrMeard - 1)) % 20;
		SetCardList(m_nCurrMeard);
	}
	void SetCardList(int index)
	{
		m_nCurrMeard = index;
		int nCardListCount = 0, nTotalCardList = 0;
		for (int i = m_nCurrMeard * 12; i < (m_nCurrMeard * 12) + 12; i++)
		{
			CardItem cardItem = m_CardImage[i % 12].GetComponent<CardItem>();

			bool bSelected = false, bGrid = false;

			// Slot k on page p tests bit p*12 + k of that page's key, masked like the write in
			// init.
			if (((PlayerPrefs.GetInt("CardBook" + m_nCurrMeard.ToString("000")) >> ((m_nCurrMeard * 12) + (i % 12))) & 1) == 1)
			{
				nCardListCount++;

				bSelected = true;
				m_CardImage[i % 12].shader = m_CardShader[0];
			}
			else m_CardImage[i % 12].shader = m_CardShader[1];

			cardItem.SetCard(m_nCurrMeard, (i % 4), (i % 12) / 4, 0, false, false);
			cardItem.SetEffect(0);

		}
		// Counts owned cards across all 240 bits in the 20 page keys.
		for (int i = 0; i < 240; i++)
		{
			if (((PlayerPrefs.GetInt("CardBook" + ((i / 12).ToString("000"))) >> i) & 1) == 1)
			{
				nTotalCardList++;
			}
		}

		string[] RalratroName = new string[] { "에반", "타나토스", "타이탄", "피닉스", "테로", "윙톡", "베노사", "킹죠스", "캉시", "나백작", "슈마", "알타", "미리내", "무간", "크로키", "타돌", "피코", "쿠루기", "크라켄", "카이온" };
		string[] RalratroFeature = new string[] { "속도+20", "내구도+20", "최대속도+20", "내구도+20", "가속도+20", "속도+20", "최대속도+20", "최대속도+20", "속도+20", "가속도+20", "내구도+20", "가속도+20", "속도+20", "최대속도+20", "가속도+20", "속도+20", "내구도+20", "최대속도+20", "내구도+20", "속도+20" };

		m_InfoLabel[0].text = "[FFFF40]" + nTotalCardList + "[-] / 240";
		// 60 owned cards give 25%.
		m_InfoLabel[1].text = "[FFFF40]" + (Mathf.RoundToInt((float)nTotalCardList / 240 * 100)).ToString() + "%[-] 완료";
		m_InfoLabel[2].text = RalratroName[m_nCurrMeard] + " 카드 도감";
		m_InfoLabel[3].text = nCardListCount + " / 12";
		m_InfoLabel[4].text = "[808080]" + RalratroName[m_nCurrMeard] + "의 " + RalratroFeature[m_nCurrMeard] + "[-]";
		m_InfoLabel[5].text = RalratroName[m_nCurrMeard] + " 카드 도감";
	}
}
