using UnityEngine;
using System.Collections;

/// <summary>
/// Drives a car along local x with speed ramping toward m_fMaxSpeed; z is the lateral lane axis,
/// clamped to [-1, 1] (player kept 0.125 inside).
/// </summary>
public class PlayerControl : MonoBehaviour
{
	public enum eSTEERING_STATE : int
	{
		STRAIGHT,
		LEFT,
		RIGHT,
		RETURN,
	}

	private eSTEERING_STATE m_eState;

	public eSTEERING_STATE STATE
	{
		get	{ return m_eState; }
	}

	private Transform m_Transform;

	public Transform m_Target;

	public bool m_bIsPlayer = false;

	private Vector3 m_Position = Vector3.zero;

	public float m_fMaxSpeed = 0.000f;

	public float m_fSpeed = 0.000f;
	private float m_fAcceleration = 0.0f;

	public float m_fLateralSpeed = 0.0001f;	// 중심선을 움직이는 거리
	public float m_fSteeringAngle = 8f;		// 최대각

	private bool m_bDrive = false;

	private float m_fDestPos;
	private float m_fDestAngle;

	private float m_fLastPos;
	private float m_fReturningRate;	// 0~1 돌아오는 백분율

	void Start()
	{
		m_Transform = transform;

		m_Position = m_Transform.localPosition;

		// The player starts 0.5 s late; rivals start at once.
		StartCoroutine(DriveCar(m_bIsPlayer ? 0.5f : 0f));
	}

	// 초기 시간딜레이를 같게해서 삑사리내는 루트를 방지.
	IEnumerator DriveCar(float sec)
	{
		yield return new WaitForSeconds(sec);

		m_bDrive = true;
	}

	void Update()
	{
		if ( m_bDrive == false ) return;

		const float OFFSET = 0.5f;

		if ( m_bIsPlayer )
		{
			// A key's end runs once, when it is let go, so the return that it starts can run its
			// course.
			if (Input.GetKey(KeyCode.A))
				TurnLeft();
			else if (m_bStartTurnLeft) TurnLeftEnd();
			if (Input.GetKey(KeyCode.D))
				TurnRight();
			else if (m_bStartTurnRight) TurnRightEnd();
		}
		else
		{
			// A rival more than 10 units behind the target on x is destroyed; the rest of this
			// frame still runs on the destroyed object.
			if ( m_Target.localPosition.x - m_Transform.localPosition.x > 10f )
			{
				GameObject.Destroy(gameObject);
			}
		}

		switch ( m_eState )
		{
		case eSTEERING_STATE.RIGHT:
			SetPosition(m_Position.z - m_fLateralSpeed * Time.deltaTime);
			// Steering right lowers z, so the snap target is the 0.5 grid line at or below: z =
			// 0.3 gives 0.0.
			m_fDestPos = Mathf.Floor(m_Position.z / OFFSET) * OFFSET;
			m_fDestAngle = - m_fSteeringAngle;
			break;

		case eSTEERING_STATE.LEFT:
			SetPosition(m_Position.z + m_fLateralSpeed * Time.deltaTime);
			// Steering left raises z, so the snap target is the 0.5 grid line at or above: z = 0.3
			// gives 0.5.
			m_fDestPos = Mathf.Ceil(m_Position.z / OFFSET) * OFFSET;
			m_fDestAngle = m_fSteeringAngle;
			break;

		case eSTEERING_STATE.RETURN:
			// Rate climbs by lateralSpeed/0.5 per second, so the return phase lasts
			// 0.5/lateralSpeed seconds whatever distance is left.
			m_fReturningRate += Time.deltaTime * (m_fLateralSpeed / OFFSET);		// 구르는 비율 질량 이런거 무시하고 동일하게

			if ( 1f < m_fReturningRate ) m_eState = eSTEERING_STATE.STRAIGHT;
			else
			{
				// Lerps from the fixed start z by the returning rate, so the car reaches the target
				// lane as the rate reaches 1.
				SetPosition(Mathf.Lerp(m_fLastPos, m_fDestPos, m_fReturningRate));

				m_fDestAngle = 0f;
			}
			break;

		case eSTEERING_STATE.STRAIGHT:
			break;
		}

		SetRotation();

		// Acceleration grows 0.00001 per 0.02 s frame until it passes 0.005; the steps scale with
		// the frame time, so the car drives alike at any frame rate.
		float frames = Time.deltaTime / 0.02f;
		if ( m_fAcceleration <= 0.005f ) m_fAcceleration += 0.00001f * frames;

		// Speed may overshoot m_fMaxSpeed by one acceleration step.
		if ( m_fSpeed <= m_fMaxSpeed ) m_fSpeed += m_fAcceleration * frames;

		m_Position = new Vector3(m_Position.x + m_fSpeed * frames, m_Position.y, m_Position.z);

		m_Transform.localPosition = m_Position;
	}

	void SetPosition(float fPos)
	{
		// Limits are twice the 0.5 snap spacing, giving lanes at -1, -0.5, 0, 0.5, 1.
		const float min = -0.5f * 2;	// OFFSET
		const float max =  0.5f * 2;	// OFFSET

		Vector3 v3 = m_Position;
		// The player's limits are its inset, so it never sits between the inset and the limit.
		float inset = m_bIsPlayer ? 0.5f * 0.25f : 0f;	// OFFSET

		if ( fPos < min + inset ) v3.z = min + inset;
		else if ( max - inset < fPos ) v3.z = max - inset;
		else v3.z = fPos;

		m_Position = v3;
	}

	public void TurnLeft()
	{
		m_bStartTurnLeft = true;

		m_eState = eSTEERING_STATE.LEFT;
	}

	/// <summary>
	/// Releasing one key hands steering back to the other key if it is still held, otherwise starts
	/// the return.
	/// </summary>
	public void TurnLeftEnd()
	{
		m_bStartTurnLeft = false;

		if ( m_bStartTurnRight ) TurnRight();
		else                     Return();
	}

	public void TurnRight()
	{
		m_bStartTurnRight = true;

		m_eState = eSTEERING_STATE.RIGHT;
	}

	public void TurnRightEnd()
	{
		m_bStartTurnRight = false;

		if ( m_bStartTurnLeft ) TurnLeft();
		else                    Return();
	}

	public void EndTurning()
	{
		m_bStartTurnLeft = false;
		m_bStartTurnRight = false;

		Return();
	}

	bool m_bStartTurnLeft = false;
	bool m_bStartTurnRight = false;

	public void Return()
	{
		// No return while either key is held, so holding both keeps the last turn state.
		if ( m_bStartTurnLeft || m_bStartTurnRight ) return;

		m_fReturningRate = 0f;

		m_eState = eSTEERING_STATE.RETURN;

		// Start z for the return lerp.
		m_fLastPos = m_Position.z;
	}

    // For Mobile.
	void MoveL()
	{
		if ( m_bIsPlayer == false ) return;

		m_Position = new Vector3(m_Position.x, m_Position.y, m_Position.z + 0.025f);

		m_fDestPos = Mathf.Floor(m_Position.z / 0.5f/*OFFSET*/) * 0.5f/*OFFSET*/;
		
		m_fDestAngle = 5f;
	}

	// For Mobile.
	void MoveR()
	{
		if ( m_bIsPlayer == false ) return;

		m_Position = new Vector3(m_Position.x, m_Position.y, m_Position.z - 0.025f);

		m_fDestPos = Mathf.Ceil(m_Position.z / 0.5f/*OFFSET*/) * 0.5f/*OFFSET*/;
		
		m_fDestAngle = -5f;
	}

	void SetRotation()
	{
		// Target yaw is -2 times the steer angle (8 gives -16 degrees); the current yaw is mapped
		// into (-180, 180] so the lerp takes the short way around.
		float y = Mathf.Lerp(ConversionUnder180Degree(m_Transform.localEulerAngles.y), m_fDestAngle * 2 * -1, Time.deltaTime / 0.05f);

		m_Transform.localEulerAngles = new Vector3(0f, y, 0f);
	}

	float ConversionUnder180Degree(float angle)
	{
		return 180f < angle ? angle - 360f : angle;
	}

	void CreateCrashEffect(bool isLeft)
	{
	}
}
