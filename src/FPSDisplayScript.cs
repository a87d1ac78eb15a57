/*
 * Counts frames and, once each second, shows that count and, after two tabs, the integer average
 * over all completed seconds; subtracting 1 keeps leftover time.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour {
	
	float m_fTimeCheck;
	int m_nFPS;
	public UILabel m_FPSLabel;
	int m_nAccrueCount;
	int m_nAccrueFPS;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		m_nFPS++;
		
		m_fTimeCheck += Time.deltaTime;
		if(m_fTimeCheck > 1.0f) {
			m_FPSLabel.text = m_nFPS.ToString();
			m_nAccrueFPS += m_nFPS;
			m_nAccrueCount++;
			m_FPSLabel.text += "\t\t" + (m_nAccrueFPS / m_nAccrueCount).ToString();
			m_nFPS = 0;
			m_fTimeCheck -= 1.0f;
			
		}
	}
}
