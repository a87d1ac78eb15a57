/*
 * A coin that rides a lane through ObjectBase's drive mode and spins in place until a RALRATRO or
 * RIVAL object touches it. It then follows that object's x at a raised height, spinning fast, for
 * 0.3 s before being parked. While the RALRATRO object has m_bSkillBlue set, coins within 3 units
 * are pulled toward it. Disabled coins clear their state once, in SleepCoin.
 */
using UnityEngine;

public class ObjectCoin : ObjectBase 
{
	int m_nCoinSet;
	
	int m_nCoinSpeed = 30;
	
	float m_PosY;
	float m_RotY;
	
	bool m_bGetCoin;
	bool m_bMagnet;

	ObjectBase m_Target;
	
	public int CoinSet
	{
		get { return m_nCoinSet; }
		set { m_nCoinSet = value; }
	}
	
	public int CoinLine
	{
		get { return m_nLineNum; }
		set { m_nLineNum = value; }
	}
	
	void Start()
	{
		m_eType = eObject_TYPE.COIN;
	}
	
	void Update() 
	{		
		if (m_bEnabled == true)
		{
			// Called on every enabled frame, but SetDriveMode's guard means only the first call
			// after enabling places the coin.
			AwakeNPC();
			
		}
		
		else
		{
			SleepCoin();
			return;
		}
		
		if (Singleton<GameManager>.Instance.m_bEndGame)
		{
			StartCoroutine(AutoDestroy(0.0f));
		}

		if (Singleton<GameManager>.Instance.m_ObjectRalratro.m_bSkillBlue)
		{
			m_fSpeed = 0;
			m_nMaxSpeed = 0;
			
			Vector3 result = Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition() - GetPosition();
			
			if (result.magnitude < 3.0f)
			{
				m_bMagnet = true;
			}
		}
		
		if (m_bMagnet)
		{
			m_fSpeed = Singleton<GameManager>.Instance.m_ObjectRalratro.GetSpeed() * 0.9f;
			// Offsets are relative to m_Position, so this moves the coin 30% of the way to the
			// target each frame.
			m_LocalPosition = Vector3.Lerp(GetPosition(), Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition(), 0.3f) - m_Position;
		}
			
		if (m_bGetCoin == false)
		{
			m_LocalPosition = new Vector3(m_LocalPosition.x, 0.25f, m_LocalPosition.z);
			m_LocalRotation = Quaternion.Euler(0, m_RotY += Time.deltaTime * 150, 0);
		}
		
		else
		{
			m_nDirection = 1;
			
			float height = m_Target.GetTransform() == true ? 0.8f : 0.5f;
			
			m_fSpeed = m_Target.GetSpeed() * 0.9f;
			// The coin rides at height 0.8 when the collector is transformed and 0.5 otherwise, at
			// 90% of the collector's speed.
			m_LocalPosition = new Vector3(m_Target.GetPosition().x - m_Position.x, height, m_LocalPosition.z);
			m_LocalRotation = Quaternion.Euler(0, m_RotY += Time.deltaTime * 1800, 0);
		}
	}
	
	void AwakeNPC()
	{
		SetDriveMode(CoinLine, 1, 50, m_nCoinSpeed);
		
		if (PlayerPrefs.GetInt("GameMode") == 5)
		{
			m_nDirection = -1;
			m_nCoinSpeed = 150;
		}
	}
	
	void SleepCoin()
	{				
		// The drive-mode flag makes this reset run once per disable rather than every disabled
		// frame.
		if (m_bDriveMode == false)
		{
			return;
		}				
		
		m_bDriveMode = false;

		m_fSpeed = 0;
		
		m_nCoinSet = 0;
		CoinLine = 0;
		
		m_PosY = 0;
		m_RotY = 0;
		
		m_bGetCoin = false;
		m_bMagnet = false;

		m_Target = null;
		
		m_LocalPosition = Vector3.zero;
		m_LocalRotation = Quaternion.identity;
	}	
	
	void OnTriggerEnter(Collider col)
	{
		ObjectBase collisionObject = col.GetComponent<ObjectBase>();
		
		switch (collisionObject.m_ObjectType)
		{
		case eObject_TYPE.RALRATRO :
		case eObject_TYPE.RIVAL :
			m_fSpeed = collisionObject.GetSpeed() * 0.9f;
			m_PosY = 0.25f;
			
			m_bGetCoin = true;
			m_Target = collisionObject;
			
			StartCoroutine(AutoDestroy(0.3f));
			break;
		}
	}
}
