/*
 * Drives the options screen. Boxes 0 and 1 are the music pair and boxes 2 and 3 the sound-effect
 * pair, shown by alpha from the stored BGM_ON and SE_ON values; BGM_ON 0 goes with playing the
 * music. Clicks arrive through CheckBox, which saves the choice and starts or stops m_BGM. Update
 * refreshes the logout button and info label from the FacebookManager login state every frame.
 */
using UnityEngine;

public class OptionControl : MonoBehaviour {
    
    public UISprite[] m_CheckBox;
    public AudioSource m_BGM;
    public UILabel m_FaceBookInfo;
    public UISprite m_LogOut;
	// Use this for initialization
	void Start () {
	    // A stored value other than 0 or 1 changes neither box.
	    if(PlayerPrefs.GetInt("BGM_ON") == 0)
        {
            m_CheckBox[0].alpha = 1f;
            m_CheckBox[1].alpha = 0f;
        }
        
        if(PlayerPrefs.GetInt("BGM_ON") == 1)
        {
            m_CheckBox[1].alpha = 1f;
            m_CheckBox[0].alpha = 0f;
        }
        
        if(PlayerPrefs.GetInt("SE_ON") == 0)
        {
            m_CheckBox[2].alpha = 1f;
            m_CheckBox[3].alpha = 0f;
        }
        
        if(PlayerPrefs.GetInt("SE_ON") == 1)
        {
            m_CheckBox[3].alpha = 1f;
            m_CheckBox[2].alpha = 0f;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The logout button is enabled at full colour only while logged in; otherwise it is greyed
        // and its colour effect is off.
        if(Singleton<FacebookManager>.Instance.IsLoggedIn())
        {
            m_LogOut.GetComponent<UIButtonColor>().enabled = true;
            m_LogOut.color = Color.white;
            m_FaceBookInfo.text = "페이스북에 로그인 되었습니다";
        }
        else
        {
            m_LogOut.GetComponent<UIButtonColor>().enabled = false;
            m_LogOut.color = new Color(0.5f, 0.5f, 0.5f);
            m_FaceBookInfo.text = "페이스북에 로그인하세요";
        }
	}
    
    void CheckBox(GameObject go)
    {
        // The box number is read from the button name after its first six characters; a name
        // without digits there makes int.Parse throw.
        int Num = int.Parse(go.name.Substring(6));
        
        m_CheckBox[Num].alpha = 1f;
        // Hides the partner box: 1 - Num + (Num/2)*4 maps 0 to 1, 1 to 0, 2 to 3 and 3 to 2.
        m_CheckBox[1-Num+(Num/2)*4].alpha = 0f;       
        
        if(Num == 0)
        {
            PlayerPrefs.SetInt("BGM_ON", 0);
            m_BGM.Play();
        }
        
        if(Num == 1)
        {
            PlayerPrefs.SetInt("BGM_ON", 1);
            m_BGM.Stop();
        }   
        
        if(Num == 2)
        {
            PlayerPrefs.SetInt("SE_ON", 0);
        }
        
        if(Num == 3)
        {
            PlayerPrefs.SetInt("SE_ON", 1);
        }
        
        Singleton<SoundManager>.Instance.PlaySound(5);
    }
    
    void LogOut()
    {
        Singleton<SoundManager>.Instance.PlaySound(5);
        Singleton<FacebookManager>.Instance.Logout();   
    }
}
