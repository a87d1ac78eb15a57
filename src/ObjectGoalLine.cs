using UnityEngine;

/// <summary>
/// Only sets the type; the base class never recycles goal lines by distance.
/// </summary>
public class ObjectGoalLine : ObjectBase 
{
	// Use this for initialization
	void Start () 
	{
		m_eType = eObject_TYPE.GOALLINE;
	}
	
	// Update is called once per frame
	void Update () 
	{		
	}
}
