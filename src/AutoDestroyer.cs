using UnityEngine;

public class AutoDestroyer : MonoBehaviour 
{
	public float m_fDelay = 0.0f;
	
	public float DELAY{ get { return m_fDelay; } set { m_fDelay = value; } }
	
	private float m_fCreatedTime;
	
	
	// Use this for initialization
	void Start () 
	{
		m_fCreatedTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A delay of zero or less destroys the object on its first Update.
		if(m_fDelay <= Time.time - m_fCreatedTime)
			Destroy(this.gameObject);
	}
}
