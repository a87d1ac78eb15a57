/*
 * Keeps a distance label above a target each frame, and destroys itself once the target's
 * ObjectNPC is disabled.
 */
using UnityEngine;

public class TargetUI : MonoBehaviour {

	public Transform m_Target;
	public UILabel m_Distance;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(m_Target.GetComponent<ObjectNPC>().m_bEnabled == false) {
			Destroy(gameObject);
			return;
		}

		Vector2 pos = Camera.main.WorldToScreenPoint(m_Target.position + m_Target.GetComponent<BoxCollider>().size*0.5f);

		UIRoot root = transform.root.GetComponentInChildren<UIRoot>();

		// Screen pixels are scaled to a virtual UI that is manualHeight tall and 1.78 times that
		// wide, then shifted so the centre is 0. The distance is the z gap times 5, so 12.4 shows
		// as 62m.
		Vector2 ratio = new Vector2(root.manualHeight*1.78f/UnityEngine.Screen.width, (float)root.manualHeight/UnityEngine.Screen.height);

		float x = pos.x*ratio.x - root.manualHeight*1.78f*0.5f;
		float y = pos.y*ratio.y - root.manualHeight*0.5f;
	
		transform.localPosition = new Vector3(x, y + 30, 0);

		m_Distance.text = Mathf.RoundToInt((m_Target.position.z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z)*5).ToString() + "m";
	}
}
