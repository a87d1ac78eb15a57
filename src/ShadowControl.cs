/*
 * Keeps a shadow lying flat just above the ground under its target, copying only the target's x
 * and z each frame.
 */
using UnityEngine;

public class ShadowControl : MonoBehaviour
{
	private Transform m_Transform;

	public Transform m_Target;

	void Start()
	{
		m_Transform = transform;

		if ( m_Target == null ) m_Target = transform;
	}

	void Update()
	{
		m_Transform.position = new Vector3(m_Target.position.x, 0.01f, m_Target.position.z);

		m_Transform.rotation = Quaternion.Euler(90, 0, 0);
	}
}
