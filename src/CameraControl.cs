/*
 * Start stores the starting local position as an offset; each physics step then moves a quarter of
 * the way toward GameManager's m_ObjectRalratro position plus that offset, with x held at zero.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	private Transform m_Transform;
	public Vector3 m_BasePosition;

	void Start()
	{
		m_Transform = transform;
		m_BasePosition = m_Transform.localPosition;
	}

	void FixedUpdate()
	{
		m_Transform.localPosition = Vector3.Lerp(m_Transform.localPosition, Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition() + m_BasePosition, 0.25f);
		m_Transform.localPosition = new Vector3(0, m_Transform.localPosition.y, m_Transform.localPosition.z);
	}
}
