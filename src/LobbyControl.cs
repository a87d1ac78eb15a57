using UnityEngine;

/// <summary>
/// Keeps one panel object per lobby state and fades between them.
/// </summary>
public class LobbyControl : MonoBehaviour {

	/// <summary>
	/// Lobby states, the indices of m_UIPanelObject: 0 camp select, 1 stage map, 4 bonus slot game.
	/// </summary>
	public static class STATE {
		public const int SELECT_STAGE = 0;
		public const int READY_STAGE = 1;
		public const int LUCKY_SELECT = 4;
	}

	public GameObject[] m_UIPanelObject;
	public int m_nLobbyState;
	
	public AudioSource m_BGM;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("BGM_ON") == 0) m_BGM.Play();
		// A non-zero RalratroInventory moves the starting state from 0 to 1.
		if(m_nLobbyState == STATE.SELECT_STAGE && PlayerPrefs.GetInt("RalratroInventory") != 0) m_nLobbyState = STATE.READY_STAGE;
		SetState(m_nLobbyState);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetState(int index)
	{
		// Must fade the current panel before m_nLobbyState is overwritten at the end, since it
		// indexes the outgoing panel.
		UIPanel[] UIPanelList = m_UIPanelObject[m_nLobbyState].GetComponentsInChildren<UIPanel>();
		foreach(UIPanel panel in UIPanelList)
		{
			Singleton<TweenManager>.Instance.TABegin(panel.gameObject, 0.2f, 0f);
		}
		UIPanelList = m_UIPanelObject[index].GetComponentsInChildren<UIPanel>();
		foreach(UIPanel panel in UIPanelList)
		{
			Singleton<TweenManager>.Instance.TABegin(panel.gameObject, 0.2f, 1f);
		}
		m_nLobbyState = index;
	}
	
	public void PauseLobby()
	{
		// Fades the current panel out without changing the state, so SetState can bring it back
		// later.
		UIPanel[] UIPanelList = m_UIPanelObject[m_nLobbyState].GetComponentsInChildren<UIPanel>();
		foreach(UIPanel panel in UIPanelList)
		{
			Singleton<TweenManager>.Instance.TABegin(panel.gameObject, 0.2f, 0f);
		}
	}
}
