using UnityEngine;

public class TestAni : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Plays this clip at triple speed; the clip must exist on this object.
		animation["Take 001"].speed = 3;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
