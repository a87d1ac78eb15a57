/*
 * Scrolls a UITexture's UV rectangle by m_fScrollX and m_fScrollY per second; 0.5 shifts it by
 * half a texture width each second.
 */
using UnityEngine;

public class TextureUV : MonoBehaviour {

	public UITexture m_Texture;
	private Rect m_BaseRect;
	
	public float m_fScrollX;
	public float m_fScrollY;
	
	// Use this for initialization
	void Start () {

		// Falls back to the texture on this object.
		if(m_Texture == null) {
			
			m_Texture = GetComponent<UITexture>();		
		}
	
		m_BaseRect = m_Texture.uvRect;
	}
	
	// Update is called once per frame
	void Update () {
	
		m_BaseRect = new Rect(m_BaseRect.x + m_fScrollX * Time.deltaTime, m_BaseRect.y + m_fScrollY * Time.deltaTime,
						m_BaseRect.width, m_BaseRect.height);
		
		m_Texture.uvRect = m_BaseRect;
	}
}
