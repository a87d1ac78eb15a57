/*
 * Moves a ball each physics step by its own force plus a constant backward drift of 0.05 in z. It
 * bounces off the side limits and spins its sphere model to match. Contact with a RALRATRO object
 * sets a new force from the sideways offset and that object's speed. A ball more than 10 units
 * behind or 80 ahead of GameManager's RALRATRO object is disabled and parked through AutoDestroy.
 */
using UnityEngine;

public class ObjectBall : ObjectBase 
{
	public int m_nBallIndex;
	public Transform m_nBallSphere;
	Vector3 m_Force = Vector3.zero;

	void Start()
	{
		m_eType = eObject_TYPE.BALL;
	}

	void FixedUpdate()
	{
		if (m_bEnabled == false)
		{
			return;
		}
		
		if (Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z - GetPosition().z > 10.0f
		|| GetPosition().z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z > 80.0f)
		{
			m_bEnabled = false;
			m_Force = Vector3.zero;
			StartCoroutine(AutoDestroy(0.0f));
			return;
		}

		if (Mathf.Abs(GetPosition().x) > 1.2f)
		{
			// Force is reversed and damped only while it still points outward, so the ball does
			// not flip back and forth outside ±1.2. For example, x = 1.3 with force.x = 0.02
			// becomes -0.018.
			if (GetPosition().x * m_Force.x > 0)
			{
				m_Force = new Vector3(-(m_Force.x * 0.9f), m_Force.y, m_Force.z);
			}
		}
		
		m_Transform.localPosition += m_Force + new Vector3(0.0f, 0.0f, -0.05f);
		
		Vector3 axis= Vector3.Cross(m_Force + new Vector3(0.0f, 0.0f, -0.05f), Vector3.down);
		m_nBallSphere.Rotate(axis, (m_Force + new Vector3(0.0f, 0.0f, -0.05f)).sqrMagnitude*3000);
		
		
		// The force decays by 1% per step, so a ball slows to the plain backward drift.
		m_Force *= 0.99f;
	}

	public void ResetBall()
	{
		if (m_bEnabled == false)
		{
			return;
		}
		m_bEnabled = false;
		m_Force = Vector3.zero;
		StartCoroutine(AutoDestroy(0.0f));
	}

	void OnTriggerEnter(Collider col)
	{
		ObjectBase collisionObject = col.GetComponent<ObjectBase>();
		
		switch (collisionObject.m_ObjectType)
		{
		case eObject_TYPE.RALRATRO:
			Singleton<SoundManager>.Instance.PlaySound(50);
			m_Force = new Vector3((GetPosition().x - collisionObject.GetPosition().x) * 0.4f + (Random.Range(0.0f, 1.0f) - .5f) * 0.01f, 0.0f, 0.3f + Singleton<GameManager>.Instance.m_ObjectRalratro.GetSpeed() * 0.001f);
			break;
		}
	}
}
