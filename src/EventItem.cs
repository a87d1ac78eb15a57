using UnityEngine;

/// <summary>
/// Per-ralratro entry in the event list. m_MecaHold marks an owned S-grade.
/// </summary>
public class EventItem : MonoBehaviour {
	
	
	
	public GameObject m_MecaHold;
	public GameObject m_SelectFrame;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
