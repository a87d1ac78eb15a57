/*
 * Shows a technique or skill image briefly. Reset sets the sprite, places it and arms a counter,
 * and FixedUpdate drives the animation from that counter: the image pops in on step 0, then fades
 * and shrinks on step 60.
 */
using UnityEngine;

public class TechniqueUI : MonoBehaviour {

	private UISprite m_Sprite;

	private Transform m_Transform;

	private string m_ImageName;

	/// <summary>
	/// -1 means idle; FixedUpdate does nothing until Reset sets it to 0.
	/// </summary>
	private int m_nTimeCount = -1;

	// Use this for initialization
	void Awake () {

		m_Sprite = GetComponent<UISprite>();
		m_Transform = transform;
	}

	void Start () {

	}

	// Update is called once per frame
	void FixedUpdate () {

		if(m_nTimeCount < 0) {
			return;
		}

		switch(m_nTimeCount) {
		case 0:
			Singleton<TweenManager>.Instance.TABegin(gameObject, 0.2f, 1);
			Singleton<TweenManager>.Instance.TSBegin(gameObject, 0.2f, Vector3.one);
			break;
		case 60:
			if(!m_ImageName.Contains("ingamescene_skill_"))
				Singleton<TweenManager>.Instance.TPBegin(gameObject, 0.2f, new Vector3(270,-548,0));
			Singleton<TweenManager>.Instance.TABegin(gameObject, 0.3f, 0.5f);
			Singleton<TweenManager>.Instance.TSBegin(gameObject, 0.3f, Vector3.zero);
			break;
		default:
			break;
		}

		++m_nTimeCount;
	}

	public void Reset(string imagename) {

		// Removes the tweens of an earlier display so they stop acting on the new one.
		Destroy(gameObject.GetComponent<TweenAlpha>());
		Destroy(gameObject.GetComponent<TweenScale>());
		Destroy(gameObject.GetComponent<TweenPosition>());

		m_ImageName = imagename;

		m_Sprite.spriteName = m_ImageName;
		m_Sprite.MakePixelPerfect();

		m_nTimeCount = 0;

		if(m_ImageName.Contains("ingamescene_skill_")) {
			
			if(m_ImageName.Contains("002")) {
				m_Transform.localPosition = new Vector3(-66,-240,0);
			}
			else{
				m_Transform.localPosition = new Vector3(940,-240,0);
			}
		}
		else{
			m_Transform.localPosition = new Vector3(0,-160,0);
		}
		// Starting transparent at 1.5 scale lets the step 0 tweens fade the image in and shrink it
		// to normal size.
		m_Sprite.alpha = 0;
		 m_Transform.localScale = Vector3.one * 1.5f;
	}
}
