/*
 * An item box that either circles its m_Target NPC or is pulled toward the RALRATRO object. The
 * pull applies while that object is in booster mode (outside game mode 6), or once the target NPC
 * is disabled. Items still ahead of it snap halfway to its x each frame and slide toward its
 * position with a lerp factor growing by 0.5 per second. Touching the RALRATRO object spawns a
 * pickup effect and parks the item 0.15 s later.
 */
using UnityEngine;

public class ObjectItem : ObjectBase 
{
	public ObjectBase m_Target;
	
	public int m_nGradeIndex;
	
	float m_fTimer;
	float m_fMagnetTimer;
	
	public bool m_bDestroy;
	
	public GameObject m_fxItemboxGet;
	
	void Start()
	{
		m_eType = eObject_TYPE.ITEM;
	}

	void Update() 
	{
		if (m_bEnabled == false)
		{
			SleepItem();
			return;
		}
			
		if (Singleton<GameManager>.Instance.m_ObjectRalratro.m_bBoostermode && PlayerPrefs.GetInt("GameMode") != 6)
		{
			if (m_Transform.localPosition.z > Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z)
			{
				m_fMagnetTimer +=  Time.deltaTime * 0.5f;
				m_Transform.localPosition = new Vector3(Mathf.Lerp(m_Transform.localPosition.x, Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().x, 0.5f), m_Transform.localPosition.y, m_Transform.localPosition.z);
				m_Transform.localPosition = Vector3.Lerp(m_Transform.localPosition, Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition(), m_fMagnetTimer);
			}
		}
		
		else
		{	
			// Requires m_Target to be set and to carry an ObjectNPC whenever the booster branch is
			// not taken.
			if (m_Target.GetComponent<ObjectNPC>().m_bEnabled == true)
			{			
				// Positive grade indices orbit one way and zero or negative ones the other, each
				// at 1.4 rad/s. The index also offsets the phase, giving an ellipse around the
				// target with half-width 0.5 in x and 0.9 in z.
				if (m_nGradeIndex > 0)
				{
					m_fTimer +=  Time.deltaTime * 1.4f;
				}
				
				else
				{
					m_fTimer -=  Time.deltaTime * 1.4f;
				}
				
				m_Transform.localPosition = m_Target.GetPosition() + new Vector3(Mathf.Sin(m_fTimer + m_nGradeIndex) * 0.5f, 0.0f, Mathf.Cos(m_fTimer + m_nGradeIndex) * 0.9f);
			}
			else
			{
				if (m_Transform.localPosition.z > Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z)
				{
					m_fMagnetTimer +=  Time.deltaTime * 0.5f;
					m_Transform.localPosition = new Vector3(Mathf.Lerp(m_Transform.localPosition.x, Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().x, 0.5f), m_Transform.localPosition.y, m_Transform.localPosition.z);
					m_Transform.localPosition = Vector3.Lerp(m_Transform.localPosition, Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition(), m_fMagnetTimer);
				}
			}
		}
	}

	/// <summary>
	/// Runs on every disabled frame, clearing the target and timers so a reused item starts fresh.
	/// </summary>
	void SleepItem()
	{
		m_Target = null;
		m_bDestroy = false;
		
		m_fTimer = 0;
		m_fMagnetTimer = 0;
		
		m_LocalPosition = Vector3.zero;
		m_LocalRotation = Quaternion.identity;
	}

	void OnTriggerEnter (Collider col) 
	{
		ObjectBase collisionObject = col.GetComponent<ObjectBase>();
		
		switch (collisionObject.m_ObjectType)
		{
		case eObject_TYPE.RALRATRO :
				GameObject effect = Instantiate(m_fxItemboxGet) as GameObject;
				effect.transform.parent = transform;
				effect.transform.localPosition = new Vector3(0, 0.15f, 0);
				
				effect.AddComponent<AutoDestroyer>().DELAY = 0.5f;
				
				StartCoroutine(AutoDestroy(0.15f));
			break;
		}
	}
}
