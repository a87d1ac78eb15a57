/*
 * Holds the object's world rotation at identity every frame, whatever its parent does.
 */
using UnityEngine;

public class SetRotation : MonoBehaviour
{
	void Start ()
	{
	
	}

	void Update ()
	{
		transform.rotation = Quaternion.identity;
	}
}
