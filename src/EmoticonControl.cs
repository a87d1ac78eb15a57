/*
 * Shows a short-lived sprite next to a tracked object. Start hides it and starts an alpha tween
 * toward 1. After 0.5 s, AutoDestroy tweens it toward 0 if alpha reached 1 and checks again,
 * otherwise it destroys the object. Update re-places and tilts it every frame.
 */
using UnityEngine;
using System.Collections;

public class EmoticonControl : MonoBehaviour {
	
	public UISprite m_EmoticonSprite;

	// Use this for initialization
	void Start () {
		GetComponent<UISprite>().alpha = 0f;
		Singleton<TweenManager>.Instance.TABegin ( gameObject, 0.3f, 1.0f );
		StartCoroutine( AutoDestroy( 0.5f ) );
	}

	protected IEnumerator AutoDestroy( float sec ) {
		yield return new WaitForSeconds( sec );
		if( GetComponent<UISprite>().alpha == 1f ) {
			Singleton<TweenManager>.Instance.TABegin ( gameObject, 0.3f, 0.0f );
			StartCoroutine( AutoDestroy( 0.5f ) );
		}
		else Destroy( gameObject );
	}

	// Update is called once per frame
	void Update () {
		Vector2 posRalratro = Camera.main.WorldToScreenPoint( Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition() );
		UIRoot root = transform.root.GetComponentInChildren<UIRoot>();
		// Maps screen pixels to UI units using a width of manualHeight*1.78. At 1920 wide and
		// manualHeight 720, screen x 960 gives 0, the center.
		float xpos = posRalratro.x * (root.manualHeight * 1.78f / Screen.width) - root.manualHeight*1.78f / 2f;
		float ypos = posRalratro.y * ((float)root.manualHeight / (float)Screen.height) - root.manualHeight / 2f;
		transform.localPosition = new Vector3( xpos+60, 
		                                      Singleton<GameManager>.Instance.m_ObjectRalratro.GetTransform() ? ypos+240 : ypos+60, 0f );
		transform.localEulerAngles = new Vector3( 0f, 0f, -30f );
	}
}
