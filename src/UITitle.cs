using UnityEngine;

public class UITitle : MonoBehaviour
{
    /// <summary>
    /// 차량 1 오브젝트
    /// </summary>
    public GameObject m_Car00;
    /// <summary>
    /// 차량 2 오브젝트
    /// </summary>
    public GameObject m_Car01;
    /// <summary>
    /// 차량 3 오브젝트
    /// </summary>
    public GameObject m_Car02;
    /// <summary>
    /// 차량 4 오브젝트
    /// </summary>
    public GameObject m_Car03;
    /// <summary>
    /// 로고 오브젝트
    /// </summary>
    public GameObject m_Logo;
    /// <summary>
    /// 캐릭터 1 오브젝트
    /// </summary>
    public GameObject m_Char00;
    /// <summary>
    /// 캐릭터 2 오브젝트
    /// </summary>
    public GameObject m_Char01;
    /// <summary>
    /// 캐릭터 3 오브젝트
    /// </summary>
    public GameObject m_Char02;
    /// <summary>
    /// 나머지 캐릭터 1 오브젝트
    /// </summary>
    public GameObject m_Char03;
    /// <summary>
    /// 나머지 캐릭터 2 오브젝트
    /// </summary>
    public GameObject m_Char04;
    /// <summary>
    /// 나머지 캐릭터 3 오브젝트
    /// </summary>
    public GameObject m_Char05;
    /// <summary>
    /// 레이더 오브젝트
    /// </summary>
    public GameObject m_Radar;
    /// <summary>
    /// 표시줄 오브젝트
    /// </summary>
    public GameObject m_Mark;
    /// <summary>
    /// 팔 1 오브젝트
    /// </summary>
    public GameObject m_Arm00;
    /// <summary>
    /// 팔 2 오브젝트
    /// </summary>
    public GameObject m_Arm01;
    /// <summary>
    /// 레이싱 로고 오브젝트
    /// </summary>
    public GameObject m_Logo2;
    /// <summary>
    /// 버튼 오브젝트(스테이지 선택 등등)
    /// </summary>
    public GameObject[] m_Button;
    /// <summary>
    /// 팝업Ctrl
    /// </summary>
    public PopupControl m_Popup;
    /// <summary>
    /// 배경음 오디오
    /// </summary>
    public AudioSource m_BGM;

    public GameObject[] m_TermsPopups;

    /// <summary>
    /// Index 0 is the "Service" box and index 1 the other box. Both start unchecked every time the
    /// scene loads.
    /// </summary>
    private bool[] m_AgreeCheck = new bool[2];

    public UISprite[] m_CheckSprite;
    public UISprite m_AgreeButton;

    public UILabel m_AgreeLabel;

    private void Start()
    {
        // The popup opens only when the stored "Version" equals 1.
        if (PlayerPrefs.GetInt("Version") == 1)
        {
            m_Popup.PopupOn();
        }

        // The stage to play is reset to the stored open mode every time the title loads.
        PlayerPrefs.SetInt("PlayStage", PlayerPrefs.GetInt("OpenMode"));

        // GetInt returns 0 for a missing key, so music plays unless BGM_ON has been set to
        // something other than 0.
        if (PlayerPrefs.GetInt("BGM_ON") == 0)
        {
            m_BGM.Play();
        }


        Singleton<SoundManager>.Instance.PlaySound(1);

        Singleton<SoundManager>.Instance.PlaySound(1, 0.5f);

        Singleton<SoundManager>.Instance.PlaySound(2, 2.5f);
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {

    }

    /// <summary>
    /// 페이스북
    /// </summary>
    private void FaceBook()
    {
        // 폴레이스 북 사운드
        Singleton<SoundManager>.Instance.PlaySound(5);
    }

    /// <summary>
    /// 로고 클릭 했을 시 (이동)
    /// </summary>
    /// <param name="go">클릭 오브젝트</param>
    public void LogoOut(GameObject go)
    {
        // A missing key reads as 0, so a first launch always gets the terms popup instead of the
        // main scene.
        int serviceState = PlayerPrefs.GetInt("Service_Agree", 0);

        if (serviceState == 1)
        {
            Singleton<SceneManager>.Instance.LoadMainScene(0.5f);
            Singleton<SoundManager>.Instance.PlaySound(3);
            Singleton<SoundManager>.Instance.PlaySound(3, 0.2f);
            Singleton<SoundManager>.Instance.PlaySound(4, 0.3f);
        }
        else
        {
            // Index 0 fades in and index 1 grows to full size. Both entries must be assigned.
            TweenAlpha.Begin(m_TermsPopups[0], 0.2f, 1f);
            TweenScale.Begin(m_TermsPopups[1], 0.2f, Vector3.one);
            m_AgreeLabel.text = "게임을 이용 하시려면 이용약관에 동의 하셔야 합니다.";
        }
    }

    public void TouchAgree(GameObject go)
    {
        // Any object not named "Service" toggles the second box, so the button names decide which
        // consent a touch changes.
        int idx = go.name == "Service" ? 0 : 1;
        m_AgreeCheck[idx] = !m_AgreeCheck[idx];

        m_CheckSprite[idx].spriteName = m_AgreeCheck[idx] ? "racing_terms04" : "racing_terms05";

        // The agree button shows its other sprite only while both boxes are checked.
        if(m_AgreeCheck[0] && m_AgreeCheck[1])
        {
            m_AgreeButton.spriteName = "racing_terms06";
        }
        else
        {
            m_AgreeButton.spriteName = "racing_terms07";
        }
      
    }

    /// <summary>
    /// Names other than these two do nothing.
    /// </summary>
    public void TouchContext(GameObject go)
    {
        switch (go.name)
        {
            case "Service":
                Application.OpenURL("http://m.studio.example/apps/service.html");
                break;
            case "Privacy":
                Application.OpenURL("http://m.studio.example/apps/privacy.html");
                break;
        }
    }

    public void Agree()
    {
        // Agree does nothing until both boxes are checked. Consent is saved before the scene load,
        // so later launches skip the popup.
        if (m_AgreeCheck[0] && m_AgreeCheck[1])
        {
            PlayerPrefs.SetInt("Service_Agree", 1);
            Singleton<SceneManager>.Instance.LoadMainScene(0.5f);
            Singleton<SoundManager>.Instance.PlaySound(3);
            Singleton<SoundManager>.Instance.PlaySound(3, 0.2f);
            Singleton<SoundManager>.Instance.PlaySound(4, 0.3f);
            TweenAlpha.Begin(m_TermsPopups[0], 0.2f, 0f);
            TweenScale.Begin(m_TermsPopups[1], 0.2f, Vector3.zero);
        }
    }

    public void Disagree()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
