using UnityEngine;
using LitJson;

public class AndroidManager : Singleton<AndroidManager> {

	private bool m_bAndroidCheck = false;
	
	private AndroidJavaObject curActivity = null;
	public PopupControl m_PopupGetCard;
	
	// Use this for initialization
	void Start () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			m_bAndroidCheck = true;
			#if UNITY_ANDROID
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			//global
			curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");	
			InAppInit();

			#endif
		}
	}

	public void InAppInit(bool bDebug = false)
	{
		if(m_bAndroidCheck == false)
			return;
		
		#if UNITY_ANDROID

		string strBase64 = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

		curActivity.Call("InAppInit_U",strBase64, bDebug);
		#endif
	}
	
	public void InAppBuyItem(string strItemId)
	{
		if(m_bAndroidCheck == false)
			return;
		
		#if UNITY_ANDROID
		curActivity.Call("InAppBuyItem_U",strItemId);
		#endif
	}
	
	
	/* --------------------------------------------------------------------
	*	Callback from Native InApp function
	*  All return data are in string value, please parse
	*  the data as you need.
	* ------------------------------------------------------------------ */
	private void InAppInitResult_J(string strResult)
	{
		Debug.Log("InApp Init " + strResult);
	}

	void InAppBuyItemResult_J(string strResult)
	{
		int nResult = System.Convert.ToInt32(strResult);
		if(nResult == -1005)
		{
			Debug.Log("InAppBuyItem Cancel");
		}
		else
		{
			Debug.Log("InAppBuyItem Failed");
		}
		
	}
	
	void InAppConsumeResult_J(string strResult)
	{		
		JsonData json = LitJson.JsonMapper.ToObject(strResult);
		int nResult = System.Convert.ToInt32(json["Result"].ToString()); 
		
		switch(nResult)
		{
			case 0:
			{		
				string OrderId = json["OrderId"].ToString();
				string Sku = json["Sku"].ToString();
				string purchaseData = json["purchaseData"].ToString();
				string signature = json["signature"].ToString();
				Debug.Log("InAppConsume Success."+ OrderId+Sku);
				
				if(Sku == "ralratro_mineral_000")				
					PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + 10, 0, int.MaxValue));
				if(Sku == "ralratro_mineral_001")				
					PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + 33, 0, int.MaxValue));
				if(Sku == "ralratro_mineral_002")				
					PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + 104, 0, int.MaxValue));
				if(Sku == "ralratro_mineral_003")				
					PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + 180, 0, int.MaxValue));
				
				if(Sku == "ralratro_pilot_000")				
					PlayerPrefs.SetInt("Pilot000",1);
				if(Sku == "ralratro_pilot_001")				
					PlayerPrefs.SetInt("Pilot001",1);
				if(Sku == "ralratro_pilot_002")				
					PlayerPrefs.SetInt("Pilot002",1);
				if(Sku == "ralratro_pilot_003")				
					PlayerPrefs.SetInt("Pilot003",1);
				if(Sku == "ralratro_pilot_004")				
					PlayerPrefs.SetInt("Pilot004",1);
				if(Sku == "ralratro_pilot_005")				
					PlayerPrefs.SetInt("Pilot005",1);
				
				if(Sku == "ralratro_cardpack_000")
				{
					m_PopupGetCard.PopupOn();
					m_PopupGetCard.GetComponent<GetCard>().SetCard(3, 0);
				}
				
				if(Sku == "ralratro_cardpack_001")
				{
					m_PopupGetCard.PopupOn();
					m_PopupGetCard.GetComponent<GetCard>().SetCard(10, 0);
				}
				
				if(Sku == "ralratro_cardpack_002")
				{
					m_PopupGetCard.PopupOn();
					m_PopupGetCard.GetComponent<GetCard>().SetCard(3, 1);
				}

				if(Sku == "ralratro_cardpack_003")
				{
					m_PopupGetCard.PopupOn();
					m_PopupGetCard.GetComponent<GetCard>().SetCard(10, 2);
				}

				if(Sku == "ralratro_setitem_000")
				{
					m_PopupGetCard.PopupOn();
					m_PopupGetCard.GetComponent<GetCard>().SetCard(3, 3);

					PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + 100000, 0, int.MaxValue));
					PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + 50, 0, int.MaxValue));
					PlayerPrefs.SetInt("Exchange", (PlayerPrefs.GetInt("Exchange") + 1));
				}
				if(Sku == "ralratro_setitem_001")						
				{
					m_PopupGetCard.PopupOn();
					m_PopupGetCard.GetComponent<GetCard>().SetCard(6, 6);

					PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + 200000, 0, int.MaxValue));
					PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + 100, 0, int.MaxValue));
					PlayerPrefs.SetInt("Exchange", (PlayerPrefs.GetInt("Exchange") + 2));
				}
				break;
			}
			default:
			{
			    Debug.Log("InAppConsume Failed");
				break;
			}
				
		}
	}
}
