/*
 * Seeds PlayerPrefs with defaults when RalratroInventory reads 0. On every launch it then clears
 * ADView, caps Cube at 99, plays a full-screen movie and starts two coroutines. VersionCheck sets
 * Version from a server reply, and LoadTitle opens the Title scene after four seconds; neither
 * waits for the other.
 */
using UnityEngine;
using System.Collections;

public class LogoControl : MonoBehaviour 
{
	void Start ()
	{
		// GetInt returns 0 for a missing key, so this block also runs again whenever
		// RalratroInventory is still 0, resetting every key below each time.
		if( PlayerPrefs.GetInt("RalratroInventory") == 0 ) // 처음 실행일 경우
		{
			// MapControl compares GameMap with its own m_MapIndex, so 0 here leaves only the map
			// whose index is 0 active.
			PlayerPrefs.SetInt("GameMode",0);
			PlayerPrefs.SetInt("GameMap",0);
			
			PlayerPrefs.SetInt("RalratroInventory", 0);
			PlayerPrefs.SetInt("RalratroInventory1", 0);
			PlayerPrefs.SetInt("Ralratro", 0);
			// BestScore0 to BestScore34 make 35 keys, as many as the per-stage tables in
			// RalratroData have entries.
			PlayerPrefs.SetInt("BestScore0",0);
			PlayerPrefs.SetInt("BestScore1",0);
			PlayerPrefs.SetInt("BestScore2",0);
			PlayerPrefs.SetInt("BestScore3",0);
			PlayerPrefs.SetInt("BestScore4",0);
			PlayerPrefs.SetInt("BestScore5",0);
			PlayerPrefs.SetInt("BestScore6",0);
			PlayerPrefs.SetInt("BestScore7",0);
			PlayerPrefs.SetInt("BestScore8",0);
			PlayerPrefs.SetInt("BestScore9",0);
			PlayerPrefs.SetInt("BestScore10",0);
			PlayerPrefs.SetInt("BestScore11",0);
			PlayerPrefs.SetInt("BestScore12",0);
			PlayerPrefs.SetInt("BestScore13",0);
			PlayerPrefs.SetInt("BestScore14",0);
			PlayerPrefs.SetInt("BestScore15",0);
			PlayerPrefs.SetInt("BestScore16",0);
			PlayerPrefs.SetInt("BestScore17",0);
			PlayerPrefs.SetInt("BestScore18",0);
			PlayerPrefs.SetInt("BestScore19",0);
			PlayerPrefs.SetInt("BestScore20",0);
			PlayerPrefs.SetInt("BestScore21",0);
			PlayerPrefs.SetInt("BestScore22",0);
			PlayerPrefs.SetInt("BestScore23",0);
			PlayerPrefs.SetInt("BestScore24",0);
			PlayerPrefs.SetInt("BestScore25",0);
			PlayerPrefs.SetInt("BestScore26",0);
			PlayerPrefs.SetInt("BestScore27",0);
			PlayerPrefs.SetInt("BestScore28",0);
			PlayerPrefs.SetInt("BestScore29",0);
			PlayerPrefs.SetInt("BestScore30",0);
			PlayerPrefs.SetInt("BestScore31",0);
			PlayerPrefs.SetInt("BestScore32",0);
			PlayerPrefs.SetInt("BestScore33",0);
			PlayerPrefs.SetInt("BestScore34",0);
			PlayerPrefs.SetInt("RankingScore",0);
			PlayerPrefs.SetInt("OpenMode",0);
			PlayerPrefs.SetInt("ADView",0);
			PlayerPrefs.SetInt("PlayStage",0);
			PlayerPrefs.SetInt("Gold",0);
			PlayerPrefs.SetInt("Mineral",0);
			PlayerPrefs.SetInt("Cube", 5);
			PlayerPrefs.SetInt("StarScore0",0);
			PlayerPrefs.SetInt("StarScore1",0);
			PlayerPrefs.SetInt("StarScore2",0);
			PlayerPrefs.SetInt("StarScore3",0);
			PlayerPrefs.SetInt("StarScore4",0);
			PlayerPrefs.SetInt("StarScore5",0);
			PlayerPrefs.SetInt("StarScore6",0);
			PlayerPrefs.SetInt("BGM_ON",0);
			PlayerPrefs.SetInt("SE_ON",0);
			PlayerPrefs.SetInt("Version",0);
			// Stored in the current culture's default DateTime format, so reading it back has to
			// parse with that same culture.
			PlayerPrefs.SetString("TimeToFullOfCube",System.DateTime.Now.ToString() );
			PlayerPrefs.SetInt("EventState",0);
			PlayerPrefs.SetInt("Card",0);
			// The "000" format zero-pads the index, e.g. i = 7 gives CardInventory007.
			for(int i=0;i<50;i++)
			{
				PlayerPrefs.SetInt("CardInventory" + i.ToString("000"), 0);	
			}
			for(int i=0;i<10;i++)
			{
				PlayerPrefs.SetInt("CardBook" + i.ToString("000"), 0);
			}
			PlayerPrefs.SetInt("CardBook",0);
			for(int i=0;i<6;i++)
			{
				PlayerPrefs.SetInt("Pilot" + i.ToString("000"), 0);
			}
			// Pilot starts at -1, unlike Pilot000 to Pilot005, so it matches none of the indexes
			// the loop above writes.
			PlayerPrefs.SetInt("Pilot",-1);
			PlayerPrefs.SetInt("Exchange",0);
			PlayerPrefs.SetInt("StickerBook",0);
			PlayerPrefs.SetInt("Tutorial",0);
			PlayerPrefs.SetInt("TVEvent",0);
			PlayerPrefs.SetInt("ReviewEvent",0);
			PlayerPrefs.SetInt("RalratroSDEvent",0);
		}
		
		PlayerPrefs.SetInt("ADView",0);
		
		// This only sets an upper bound: 120 becomes 99, while 3 or a negative value stays
		// unchanged.
		PlayerPrefs.SetInt("Cube",Mathf.Min(PlayerPrefs.GetInt("Cube"),99 ));

		Handheld.PlayFullScreenMovie("14inter_ci_landscap.mp4",Color.black, FullScreenMovieControlMode.Hidden);
		
		StartCoroutine(VersionCheck());
		StartCoroutine(LoadTitle(4f));
	}
	
	IEnumerator VersionCheck()
	{
		WWWForm form = new WWWForm();
		form.AddField("req_id","request_version");

		WWW www = new WWW("http://game.example:8282",form);
		// Suspends the coroutine until the request completes, whether it succeeds or fails.
		yield return www;
		
		if( www.text != null )
		{
			Debug.Log(www.text);
			// An empty body counts as a match and sets Version to 0; any other text unlike the
			// fixed version string sets it to 1.
			if( www.text != "0.1.6" && www.text != string.Empty )
			{
				PlayerPrefs.SetInt("Version",1);
			}
			else
			{
				PlayerPrefs.SetInt("Version",0);
			}
		}
	}
	
	IEnumerator LoadTitle(float sec)
	{
		// WaitForSeconds counts scaled time, so a Time.timeScale of zero would keep the logo scene
		// from ever switching.
		yield return new WaitForSeconds(sec);
		Application.LoadLevel("Title");
	}
	

}
