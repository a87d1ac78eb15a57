using UnityEngine;

/// <summary>
/// Map parts use the longer 500-unit recycle range in the base class.
/// </summary>
public class ObjectMapParts : ObjectBase
{
	// Use this for initialization
	void Start () 
	{
		m_eType = eObject_TYPE.MAPPARTS;
	}
}
