/*
 * Copies the inspector-chosen game mode, character and map into PlayerPrefs when the object wakes,
 * storing each enum as an integer.
 */
using UnityEngine;

public class GameStarter : MonoBehaviour 
{
	///////////////////////////////////////////////////////// Fields

	public enum eGAME_SELECT		{ TIMEATTACK, COLLECTITEM, OBSTACLERACE, CHASERACE, BOUNCEBALL, BONUSGAME, RANKINGGAME};
	public eGAME_SELECT m_eGameSelect;
	public enum eRALRATRO_SELECT 	{EVAN, TANATOS, TITAN, PHOENIX, TERO, WINGTOK, VENOSA, KINGJAWS, KANGSI, IEARL,
		SHUMA, ALTA, MIRINAE, MUGAN, CROKY, TADOR, PICO, KURUGI, KRAKEN, KAION};
	public eRALRATRO_SELECT m_eRalratroSelect;
	public enum eMAP_SELECT		{ MAP_1, MAP_2, MAP_3, MAP_4};
	public eMAP_SELECT m_eMapSelect;

	void Awake()
	{
		//set PlayerPrefs
		PlayerPrefs.SetInt("GameMode",(int) m_eGameSelect);
		// The character is stored as its enum index times 3, so TITAN (2) is saved as 6.
		PlayerPrefs.SetInt("Ralratro",(int)m_eRalratroSelect*3);
		PlayerPrefs.SetInt("GameMap",(int)m_eMapSelect);
	}
}
