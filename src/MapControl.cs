/*
 * Builds the road ahead of the player when this object's index matches GameMap, and otherwise
 * switches itself off. Each frame, once the player's z plus 100 passes the built length, the first
 * part whose m_bEnabled is false adds its length to the total. That part is placed at the new
 * total and marked enabled.
 */
using UnityEngine;

public class MapControl : MonoBehaviour {

	public GameObject[] m_RoadParts;
	public int[] m_RoadLength;
	public int m_MapIndex;
	
	private int m_nRoadTotalLength;
	
	void Start () {
		if(PlayerPrefs.GetInt("GameMap") != m_MapIndex)
		{
			gameObject.SetActive(false);
			return;
		}
	
	}
	
	void Update () {
		SetRoadParts();
	}
	
	void SetRoadParts()
	{
		if(Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition().z + 100 > m_nRoadTotalLength)
		{
			int nIndex = -1;
			for(int i = 0; i < m_RoadParts.Length; i++)
			{
				if(!m_RoadParts[i].GetComponent<ObjectMapParts>().m_bEnabled && nIndex == -1)
				{
					nIndex = i;
				}
			}
			
			m_nRoadTotalLength += m_RoadLength[nIndex];		
			
			GameObject road=m_RoadParts[nIndex];
			
			road.transform.parent = transform;
			road.transform.localPosition = new Vector3(0,0,m_nRoadTotalLength);
			road.GetComponent<ObjectMapParts>().m_bEnabled = true;
		}
	}
}
