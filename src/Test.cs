/*
 * Prints the sine of 7.2 radians to the console when started.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	public Transform m_Target;
	public Material m_TestMaterial;

	void Start () {

		print(UnityEngine.Mathf.Sin(7.2f));
	}

	float[] SinData = new float[0];

	void Update () {

	}
}
