/*
 * Base for track objects. It holds the type tag, a lane-based driving model and helpers for
 * colliders and spawned effects. Subclasses call SetDriveMode or SetObjectMode to snap onto lanes
 * 0.5 apart within x ±1, which also adds a trigger BoxCollider and a kinematic Rigidbody. Once
 * drive mode is on, FixedUpdate runs DriveObject, which steers toward a lane, accelerates toward a
 * capped speed and advances z. It then writes m_Position plus the subclass offset m_LocalPosition
 * into the transform. Objects that leave the range around GameManager's RALRATRO object are parked
 * by AutoDestroy rather than destroyed.
 */
using UnityEngine;
using System.Collections;

public class ObjectBase : MonoBehaviour 
{
	public enum eObject_TYPE
	{
		NONE = 0,
		RALRATRO,
		RIVAL,
		NPC,
		COIN,
		ITEM,
		BALL,
		GOALLINE,
		SKILLCARD1,
		SKILLCARD2,
		SKILLCARD_RED,
		SKILLCARD_BLUE,
		SKILLCARD_BLACK,
		NEWSKILLCARD_RED,
		NEWSKILLCARD_BLUE,
		NEWSKILLCARD_BLACK,
		SKILLCARD_GOLD,
		MAPPARTS,
		EFFECT,
		SKILL_NECROMANCER
	}
	
	public enum eSTEERING_STATE
	{
		STRAIGHT = 0,
		LEFT,
		RIGHT,
		LEFTEND,
		RIGHTEND
	}
	
	eSTEERING_STATE m_eState;
	protected eObject_TYPE m_eType;
	
	public eObject_TYPE m_ObjectType
	{
		get { return m_eType; }
	}
	
	protected Transform m_Transform;
	
	protected int m_nLineNum;
	public int m_nMaxSpeed = 200;
	
	protected int m_nArmor;
	protected int m_nAccel = 50;	
	
	protected int m_nAddMaxSpeed;
	
	protected float m_fAcceleration;
	protected float m_fEnergy = 6000.0f;
	protected float m_fSpeed;
	
	private float m_fLastPos;
	private float m_fDestPos;
	private float m_fDestAngle;
	private float m_fLateralSpeed = 2.0f;
	private float m_fSteeringAngle = 6.0f;
	
	protected Vector3 m_Position = Vector3.zero;
	private Quaternion m_Rotation = Quaternion.identity;
	private Vector3 m_Scale = Vector3.one;
	
	protected Vector3 m_LocalPosition = Vector3.zero;
	protected Quaternion m_LocalRotation = Quaternion.identity;
	protected Vector3 m_LocalScale = Vector3.one;
	
	protected bool m_bDriveMode;
	private float m_CheckTime;
	
	private bool m_bAutoDestroy;
	protected bool m_bTransform;
	public bool m_bEnabled;
	
	protected int m_nDirection = 1;

	void Awake () 
	{
		m_Transform = transform;
		
		// Lateral speed grows 10% per count in slot 9 of RalratroData's instant items, and this is
		// applied once per object when it wakes. For example, a count of 2 turns 2.0 into 2.4.
		m_fLateralSpeed *= (1 + Singleton<RalratroData>.Instance.m_nInstantItem[9] * 0.1f);
	}
	
	void LateUpdate() 
	{	
	}

	void FixedUpdate()
	{
		if (m_bEnabled == false)
		{
			return;
		}
		
		// Effects, the RALRATRO object itself and goal lines are never culled by distance.
		// Everything else is parked once it is more than 10 units behind that object, or more than
		// fInterval ahead of it (500 for map parts, 80 otherwise).
		if (Singleton<GameManager>.Instance.m_ObjectRalratro != null && m_eType != eObject_TYPE.EFFECT && m_eType != eObject_TYPE.RALRATRO && m_eType != eObject_TYPE.GOALLINE)
		{	
			float fInterval = m_eType == eObject_TYPE.MAPPARTS ? 500.0f : 80.0f;

			if (Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z - GetPosition().z > 10.0f
				|| GetPosition().z - Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z > fInterval)
			{
				StartCoroutine(AutoDestroy(0.0f));

				return;
			}
		}
		
		if (m_bDriveMode == false)
		{
			return;
		}
		
		m_CheckTime += Time.deltaTime;		
		DriveObject();
		
		// DriveObject only updates m_Position, and subclasses layer their own offset, rotation and
		// scale through the m_Local fields. Any non-identity m_LocalRotation replaces the steering
		// rotation entirely.
		m_Transform.localPosition = m_Position + m_LocalPosition;		
		m_Transform.localRotation = m_LocalRotation == Quaternion.identity ? m_Rotation : m_LocalRotation;
		m_Transform.localScale = Vector3.Scale(m_Scale, m_LocalScale);
	}
	
	public bool GetTransform()
	{
		return m_bTransform;
	}
	
	public Vector3 GetPosition()
	{
		return m_Transform.localPosition;
	}
	
	public float GetSpeed()
	{
		return m_fSpeed;
	}
	
	public void TurnLeft()
	{
		m_eState = eSTEERING_STATE.LEFT;
	}
	
	public void TurnRight()
	{
		m_eState = eSTEERING_STATE.RIGHT;
	}
	
	protected void SetDriveMode(int line, int armor, int accel, int maxspeed)
	{
		if (m_bDriveMode == true)
		{
			return;
		}
		
		float LINEINTERVAL = 0.5f;
	        
		m_bDriveMode = true;
		m_bEnabled = true;
		
		m_nLineNum = line;
		m_nArmor = armor;	
		
		m_nAccel = accel;		
		m_nMaxSpeed = maxspeed;
		
		m_Transform.localPosition = new Vector3(m_nLineNum * LINEINTERVAL - 1, m_Transform.localPosition.y, m_Transform.localPosition.z);
		
		m_Position = m_Transform.localPosition;
		
		m_fDestPos = Mathf.Round(m_Position.x / LINEINTERVAL) * LINEINTERVAL;
		
		AddBoxCollider();
		AddRigidbody();
	}
	
	/// <summary>
	/// Places the object the same way as SetDriveMode but leaves m_bDriveMode and m_bEnabled
	/// untouched and has no guard, so each call snaps x to the lane again.
	/// </summary>
	protected void SetObjectMode(int line, int armor, int accel ,int maxspeed)
	{
		float LINEINTERVAL = 0.5f;
	        
		m_nLineNum = line;
		m_nArmor = armor;
			
		m_nAccel = accel;	
		m_nMaxSpeed = maxspeed;
		
		m_Transform.localPosition = new Vector3(m_nLineNum * LINEINTERVAL - 1, m_Transform.localPosition.y, m_Transform.localPosition.z);

		m_Position = m_Transform.localPosition;
		
		m_fDestPos = Mathf.Round(m_Position.x / LINEINTERVAL) * LINEINTERVAL;
		
		AddBoxCollider();
		AddRigidbody();
	}
	
	/// <summary>
	/// Instantiates the effect as a child with the given local position and scale. A nonzero delay
	/// attaches an AutoDestroyer with that DELAY, while zero leaves the effect attached with no
	/// AutoDestroyer added.
	/// </summary>
	protected GameObject MakeEffect(GameObject effect, Vector3 pos, Vector3 scal, float delay)
	{
		GameObject child = Instantiate (effect) as GameObject;
		child.transform.parent = transform;
		child.transform.localPosition = pos;
		child.transform.localScale = scal;
		
		if (delay != 0.0f)
		{
			child.AddComponent<AutoDestroyer>().DELAY = delay;
		}
		return child;
	}
	
	protected GameObject MakeEffect(GameObject effect, Vector3 pos, Vector3 scal, float delay, Transform parent)
	{
		GameObject child = Instantiate (effect) as GameObject;
		child.transform.parent = parent;
		child.transform.localPosition = pos;
		child.transform.localScale = scal;
		
		if (delay != 0.0f)
		{
			child.AddComponent<AutoDestroyer>().DELAY = delay;
		}
		return child;
	}
	
	/// <summary>
	/// Pooling variant: after the wait it only disables the object and moves it to z = -100. The
	/// subclasses' Sleep methods reset their own state once they see m_bEnabled is false.
	/// </summary>
	protected IEnumerator AutoDestroy(float sec)
	{
		yield return new WaitForSeconds(sec);
		
		m_bEnabled = false;
		m_Transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
	}
	
	/// <summary>
	/// The bool only selects this overload; its value is ignored and the GameObject is destroyed.
	/// </summary>
	protected IEnumerator AutoDestroy(float sec, bool real)
	{
		yield return new WaitForSeconds(sec);

		Destroy(gameObject);
	}
	
	/// <summary>
	/// A LEFT or RIGHT request moves one step and takes the next grid point in that direction,
	/// clamped to ±1, as its target. It then switches to the matching END state, which keeps
	/// stepping until within two steps of the target and then returns to STRAIGHT. STRAIGHT eases x
	/// halfway to the target on each call.
	/// </summary>
	void DriveObject()
	{
		float LINEINTERVAL = 0.5f;
		
		switch (m_eState)
		{
		case eSTEERING_STATE.STRAIGHT :
			m_fDestAngle = 0.0f;
			m_Position.x = Mathf.Lerp(m_Position.x, m_fDestPos, 0.5f);
			break;
			
		case eSTEERING_STATE.RIGHT : 
			m_Position.x += m_fLateralSpeed * Time.deltaTime;
			// For example, from x = 0 a step of 2.0 * 0.02 s reaches 0.04, and Ceil(0.08) * 0.5
			// gives a target of 0.5.
			m_fDestPos = SetPosition(Mathf.Ceil(m_Position.x / LINEINTERVAL) * LINEINTERVAL, LINEINTERVAL);
			m_fDestAngle = -m_fSteeringAngle;
			
			m_eState = eSTEERING_STATE.RIGHTEND;
			break;		
			
		case eSTEERING_STATE.LEFT : 
			m_Position.x -= m_fLateralSpeed * Time.deltaTime;
			m_fDestPos = SetPosition(Mathf.Floor(m_Position.x / LINEINTERVAL) * LINEINTERVAL, LINEINTERVAL);
			m_fDestAngle = m_fSteeringAngle;
			
			m_eState = eSTEERING_STATE.LEFTEND;
			break;
			
		case eSTEERING_STATE.RIGHTEND :
			// The remaining gap is measured from m_fLastPos, which only the two END branches
			// update.
			if (m_fDestPos - m_fLastPos > m_fLateralSpeed * Time.deltaTime * 2)
			{
				m_Position.x += m_fLateralSpeed * Time.deltaTime;
				m_fLastPos = m_Position.x;
			}
			else
			{
				m_eState = eSTEERING_STATE.STRAIGHT;	
			}			
			break;	
			
		case eSTEERING_STATE.LEFTEND :
			if (m_fLastPos - m_fDestPos > m_fLateralSpeed * Time.deltaTime*2)
			{
				m_Position.x -= m_fLateralSpeed * Time.deltaTime;
				m_fLastPos = m_Position.x;
			}
			else			
			{
				m_eState = eSTEERING_STATE.STRAIGHT;	
			}					
			break;
		}
			
		
		SetRotation();
		
		// Below the cap, m_fAcceleration itself rises by m_nAccel per second, so speed gains
		// faster over time. Above the cap, speed eases 0.5% per call toward it, so any excess,
		// such as after m_nAddMaxSpeed drops, decays gradually.
		if (m_fSpeed <= m_nMaxSpeed + m_nAddMaxSpeed)
		{
			m_fAcceleration += m_nAccel * Time.deltaTime;
			m_fSpeed += m_fAcceleration * Time.deltaTime;
		}
		
		else
		{
			m_fSpeed = Mathf.Lerp(m_fSpeed, m_nMaxSpeed + m_nAddMaxSpeed, 0.005f);
		}
		
		
		// Forward motion is speed / 18 units per second along m_nDirection, so a speed of 180
		// gives 10 units/s. Zero or negative speed leaves z unchanged, and x is clamped to ±1
		// again.
		m_Position = new Vector3(SetPosition(m_Position.x, LINEINTERVAL), m_Position.y, (m_fSpeed > 0) ? m_Position.z + (m_fSpeed / 18.0f) * Time.deltaTime * m_nDirection : m_Position.z);	
	}
	

	/// <summary>
	/// Clamps a lateral coordinate to ±2 * interval, which is ±1 for the 0.5 lane spacing.
	/// </summary>
	float SetPosition(float fPos, float interval)
	{
		if (fPos < -interval * 2.0f)
		{		
			return -interval * 2.0f;
		}

		if (interval * 2.0f < fPos)
		{		
			return interval * 2.0f;
		}		

		return fPos;
	}
	
	/// <summary>
	/// Transformed PHOENIX or WINGTOK objects bank around z toward twice the target angle. All
	/// others yaw around y toward minus twice the target, so a right turn's -6 becomes +12 degrees.
	/// Once a frame reaches the divisor (0.05 s bank, 0.025 s yaw), Mathf.Lerp clamps the factor to
	/// 1 and the angle jumps straight to its target.
	/// </summary>
	void SetRotation()
	{
		ObjectRalratro ralratro = GetComponent<ObjectRalratro>();
		
		if (ralratro != null)
		{
			if (m_bTransform == true)
			{
				if (ralratro.m_eRalratroType == ObjectRalratro.eRALRATRO_TYPE.PHOENIX || ralratro.m_eRalratroType == ObjectRalratro.eRALRATRO_TYPE.WINGTOK)
				{
					float angle = Mathf.Lerp(ConversionUnder180Degree(m_Transform.localEulerAngles.z), m_fDestAngle * 2.0f, Time.deltaTime / 0.05f);	
					m_Rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));
					return;
				}
			}
		}
		
		float angleY = Mathf.Lerp(ConversionUnder180Degree(m_Transform.localEulerAngles.y), m_fDestAngle * -2.0f, Time.deltaTime / 0.025f);	
		m_Rotation = Quaternion.Euler(new Vector3(0.0f, angleY, 0.0f));	
	}
	
	/// <summary>
	/// Maps Unity's 0..360 Euler readback to -180..180, so lerping from 350 heads to -10 instead of
	/// sweeping the long way.
	/// </summary>
	float ConversionUnder180Degree(float angle)
	{
		if (180 < angle)
		{
			return angle - 360.0f;
		}		
		
		return angle;
	}
	
	/// <summary>
	/// Kinematic and without gravity, so trigger events can fire while code moves the transform
	/// directly.
	/// </summary>
	void AddRigidbody()
	{
		if (gameObject.GetComponent<Rigidbody>() != null)
		{
			return;
		}
		
		Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}
	
	void AddBoxCollider()
	{
		if (gameObject.GetComponent<BoxCollider>() != null)
		{
			return;
		}
		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		collider.isTrigger = true;
		
		AutoResizeBoxCollider();
	}
	
	/// <summary>
	/// Builds the box from the union of child renderer bounds, offset by the local position. Both
	/// extremes start at zero, so the box always contains the origin. The result is then narrowed
	/// to 60% in x and 90% in z.
	/// </summary>
	void AutoResizeBoxCollider()
	{
		Vector3[] pos = new Vector3[2];
		MeshRenderer[] meshRenderer = gameObject.GetComponentsInChildren<MeshRenderer>();
		
		foreach (MeshRenderer renderer in meshRenderer)
		{
			Vector3 posA = (renderer.bounds.center + renderer.bounds.size / 2.0f) - m_Transform.localPosition;
			Vector3 posB = (renderer.bounds.center - renderer.bounds.size / 2.0f) - m_Transform.localPosition;
		
			pos[0].x = (pos[0].x < posA.x) ? posA.x : pos[0].x;
			pos[0].y = (pos[0].y < posA.y) ? posA.y : pos[0].y;
			pos[0].z = (pos[0].z < posA.z) ? posA.z : pos[0].z;
			
			pos[1].x = (pos[1].x > posB.x) ? posB.x : pos[1].x;
			pos[1].y = (pos[1].y > posB.y) ? posB.y : pos[1].y;
			pos[1].z = (pos[1].z > posB.z) ? posB.z : pos[1].z;
		}
		
		BoxCollider collider = this.collider as BoxCollider;
		
		collider.center = pos[0] - (pos[0] - pos[1]) * 0.5f;
		collider.size = pos[0] - pos[1];
		collider.size = new Vector3(collider.size.x * 0.6f, collider.size.y, collider.size.z * 0.9f);
	}
}
