/*
 * Shows a countdown number sprite while m_ObjectRalratro's play time is between 0 and 10,
 * restarting a shrink-and-fade animation each time the whole second changes.
 */
using UnityEngine;

public class UICountDown : MonoBehaviour {

    /// <summary>
    /// 스프라이트
    /// </summary>
    private UISprite m_CountDownSprite;

    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        // 초기화 (스프라이트)
        m_CountDownSprite = GetComponent<UISprite>();
        m_CountDownSprite.spriteName = string.Empty;
        m_CountDownSprite.enabled = false;
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
            if (Singleton<GameManager>.Instance.m_ObjectRalratro.m_fPlayTime < 10.0f && Singleton<GameManager>.Instance.m_ObjectRalratro.m_fPlayTime>0.0f)
            {
                // Compares against the name for the floored time so the animation restarts once
                // per second, not every frame; 7.6 gives ingamescene_effect_num007.
                if (m_CountDownSprite.spriteName != "ingamescene_effect_num" + Mathf.FloorToInt(Singleton<GameManager>.Instance.m_ObjectRalratro.m_fPlayTime).ToString("000"))
                {
                    m_CountDownSprite.enabled = true;
                    m_CountDownSprite.spriteName = "ingamescene_effect_num" + Mathf.FloorToInt(Singleton<GameManager>.Instance.m_ObjectRalratro.m_fPlayTime).ToString("000");

                    m_CountDownSprite.alpha = 1f;
                    // Resets to double size and full alpha, then shrinks to half size over 1
                    // second while fading out after a 0.3-second delay.
                    transform.localScale = Vector3.one * 2.0f;
                    Singleton<TweenManager>.Instance.TSBegin(gameObject, 1.0f, Vector3.one * 0.5f);
                    Singleton<TweenManager>.Instance.TABegin(gameObject, 0.3f, 0.3f, 0f);
                }
            }
    }
}
