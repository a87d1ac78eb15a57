/*
 * Drains a fill gauge from the time given to SetGage down to 0, keeping it placed in UI space over
 * m_ObjectRalratro and raised by 250 or 80 depending on GetTransform().
 */
using UnityEngine;

public class UISkillGage : MonoBehaviour {
    
    public UISprite m_Sprite;
    private float m_fMaxTime;
    private float m_fPlayTime;

    private void Start()
    {
        if (m_Sprite == null)
            m_Sprite = GetComponent<UISprite>();
    }
    
    private void Update()
    {
        if (m_fPlayTime != 0.0f)
        {
            m_fPlayTime = Mathf.Clamp(m_fPlayTime - Time.deltaTime, 0.0f, float.MaxValue);
        }
        
        // Fill is remaining time over maximum, so SetGage(4) followed by 1 second leaves 0.75.
        m_Sprite.fillAmount = m_fPlayTime / m_fMaxTime;


        Vector2 screenPosition = Camera.main.WorldToScreenPoint(Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition());
        UIRoot root = transform.root.GetComponentInChildren<UIRoot>();
        // Maps screen pixels to UI units centred on 0, using a UI width of manualHeight * 1.78 and
        // a height of manualHeight.
        float x = screenPosition.x * (root.manualHeight * 1.78f / Screen.width) - (root.manualHeight * 1.78f / 2f);
        float y = screenPosition.y * ((float)root.manualHeight / Screen.height) - (root.manualHeight / 2f);
        transform.localPosition = new Vector3(x, (Singleton<GameManager>.Instance.m_ObjectRalratro.GetTransform() ? y + 250 : y + 80), 0);
    }

    public void SetGage(float maxTime)
    {
        m_fMaxTime = maxTime;
        m_fPlayTime = maxTime;
    }
}
