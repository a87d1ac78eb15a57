/*
 * Runs a download pipeline as a per-frame state machine. Update starts VersionCheck, which reads
 * an XML list of bundle paths, versions and categories into AssetBundleManager's static
 * dictionaries, either from m_versionFilePath or from a bundled text asset. It then sets the state
 * so the next Update starts DownloadAssetbundles, which fetches each listed bundle through Unity's
 * cache while the bar and label track progress. An error shows its text and waits for a tap to
 * retry. The end state activates m_playerDataLoader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class AssetBundleDownloader : MonoBehaviour 
{

	/// <summary>
	/// Static, so every instance shares one state, and it is not reset when a new instance starts.
	/// </summary>
	[SerializeField]
	private static eLOAD_ASSET_STATE m_eLoadAssetState = eLOAD_ASSET_STATE.LOAD_ASSET_STATE_DOWNLOAD_VERSION_FILE;
	
	public enum eLOAD_ASSET_STATE
	{
		LOAD_ASSET_STATE_WAIT = 0,
		LOAD_ASSET_STATE_DOWNLOAD_VERSION_FILE,
		LOAD_ASSET_STATE_DOWNLOAD_ASSET_BUNDLE,
		LOAD_ASSET_STATE_END,
		LOAD_ASSET_STATE_ERROR,
		
		INVALID_LOAD_ASSET_STATE = 255,
	}
	
	public string m_versionFilePath;
	
	public UISprite m_loadingBar;
	public UILabel m_nowLoadingLabel;
	public UILabel m_versionCheckLabel;
	public UILabel m_progressLabel;
	public UILabel m_errorLabel;
	

	public GameObject m_playerDataLoader;
	
	private float m_fCurrentProgress = 0.0f;

	/// <summary>
	/// When true, the version list comes from the "ResourceVersion" text asset in Resources instead
	/// of from the network.
	/// </summary>
	public bool m_bOfflineMode = false;
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateLoadingBar();
		
		switch(m_eLoadAssetState)
		{
		case eLOAD_ASSET_STATE.LOAD_ASSET_STATE_WAIT:
			{
				break;
			}
		case eLOAD_ASSET_STATE.LOAD_ASSET_STATE_DOWNLOAD_VERSION_FILE:
			{
				StartCoroutine(VersionCheck());
				// Switching to WAIT straight away keeps the next Update from starting a second
				// VersionCheck.
				m_eLoadAssetState = eLOAD_ASSET_STATE.LOAD_ASSET_STATE_WAIT;
				break;
			}
		case eLOAD_ASSET_STATE.LOAD_ASSET_STATE_DOWNLOAD_ASSET_BUNDLE:
			{
				// WAIT is set before starting because, with an empty version list,
				// DownloadAssetbundles runs to its end inside StartCoroutine and sets END, which a
				// later write would overwrite.
				m_eLoadAssetState = eLOAD_ASSET_STATE.LOAD_ASSET_STATE_WAIT;
				StartCoroutine(DownloadAssetbundles());
				break;
			}
		case eLOAD_ASSET_STATE.LOAD_ASSET_STATE_ERROR:
			{
				if(Input.GetMouseButtonDown(0))
				{
					if(m_errorLabel)
					{
						m_errorLabel.gameObject.SetActive(false);					
					}
					
					m_eLoadAssetState = eLOAD_ASSET_STATE.LOAD_ASSET_STATE_WAIT;
					// With no versions stored yet, the version check is retried. Otherwise the
					// downloads restart from the first bundle, and bundles already cached at their
					// version load from the cache.
					StartCoroutine(AssetBundleManager.assetbundleVersion.Count == 0 ? VersionCheck() : DownloadAssetbundles());
				}
				break;
			}
		case eLOAD_ASSET_STATE.LOAD_ASSET_STATE_END:
			{
				if(m_playerDataLoader)
				{
					m_playerDataLoader.SetActive(true);
				}
				break;
			}
		}
	}
	
	IEnumerator VersionCheck()
	{
		if(m_versionCheckLabel)
		{
			m_versionCheckLabel.gameObject.SetActive(true);
		}
		
		XmlDocument xmlDoc = new XmlDocument();
		// No resolver, so external DTDs or entities are not fetched while the XML is parsed.
		xmlDoc.XmlResolver = null;

		if(m_bOfflineMode == false)
		{
			WWW www = new WWW(m_versionFilePath);

			yield return www;
			
			if (www.error != null)
			{
				if(m_errorLabel)
				{
					m_versionCheckLabel.gameObject.SetActive(false);
					m_errorLabel.text = www.error;
					m_errorLabel.gameObject.SetActive(true);
				}
				
				m_eLoadAssetState = eLOAD_ASSET_STATE.LOAD_ASSET_STATE_ERROR;
				yield break;
			}
			
			xmlDoc.LoadXml(www.text);
		}
		else
		{
			TextAsset txt = (TextAsset)Resources.Load ("ResourceVersion");
			xmlDoc.LoadXml(txt.text);
			
			yield return null;
		}
		
		// Each node needs path, version and category children; int.Parse throws if version is not
		// an integer. A path or category that is already stored keeps its first value.
		XmlNodeList nodelist = xmlDoc.SelectNodes("mr/ResourceVersion");
		
		foreach (XmlNode node in nodelist)
		{
			AssetBundleManager.SetAssetBundleVesion(node.SelectSingleNode("path").InnerText, int.Parse(node.SelectSingleNode("version").InnerText));
			AssetBundleManager.SetAssetBundleCategory(node.SelectSingleNode("category").InnerText, node.SelectSingleNode("path").InnerText);
		}
		
		m_eLoadAssetState = eLOAD_ASSET_STATE.LOAD_ASSET_STATE_DOWNLOAD_ASSET_BUNDLE;
		
		if(m_versionCheckLabel)
		{
			m_versionCheckLabel.gameObject.SetActive(false);
		}	
	}
	
	IEnumerator DownloadAssetbundles()
	{	
		if(m_nowLoadingLabel)
		{
			m_nowLoadingLabel.gameObject.SetActive(true);		
		}
			
		int nNumberOfAllAssetbundles = AssetBundleManager.assetbundleVersion.Count;
		// Starts at 1 so the label shows the ordinal of the bundle in progress, e.g. "0% 1/3" for
		// the first of three.
		int nLoadedAssetCount = 1;
		
		foreach(KeyValuePair<string, int> pair in AssetBundleManager.assetbundleVersion)
		{
			m_fCurrentProgress = 0.0f;
			SetLoadingBar(0.0f, "0% " + nLoadedAssetCount.ToString() + "/" + nNumberOfAllAssetbundles.ToString());
			// Wait for the Caching system to be ready
			while (!Caching.ready)
				yield return null;

			// Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
			using(WWW www = WWW.LoadFromCacheOrDownload(pair.Key, pair.Value))
			{
				while (!www.isDone || www.error != null)
				{
					// The label is rebuilt only when the whole percent changes: 0.423 and 0.428
					// both give 42, so no update.
					if((int)(m_fCurrentProgress * 100) != (int)(www.progress * 100))
					{
						m_fCurrentProgress = www.progress;
						
						if(m_progressLabel)
						{
							m_progressLabel.text = ((int)(m_fCurrentProgress * 100)).ToString() + "% " + nLoadedAssetCount.ToString() + "/" + nNumberOfAllAssetbundles.ToString();
						}
					}
					
					if (www.error != null)
					{
						if(m_nowLoadingLabel)
						{
							m_nowLoadingLabel.gameObject.SetActive(false);
						}
						
						if(m_errorLabel)
						{
							
							m_errorLabel.text = www.error;
							m_errorLabel.gameObject.SetActive(true);
						}
						
						m_eLoadAssetState = eLOAD_ASSET_STATE.LOAD_ASSET_STATE_ERROR;
						yield break;
					}
					
					yield return null;
				}
				
				yield return www;
			}
			
			nLoadedAssetCount++;
		}
		
		m_fCurrentProgress = 1.0f;
		
		if(m_nowLoadingLabel)
		{
			m_nowLoadingLabel.gameObject.SetActive(false);		
		}
		
		SetLoadingBar(0.0f, "100% " + nNumberOfAllAssetbundles.ToString() + "/" + nNumberOfAllAssetbundles.ToString());
		m_eLoadAssetState = eLOAD_ASSET_STATE.LOAD_ASSET_STATE_END;
	}
	
	private void UpdateLoadingBar()
	{		
		if(m_loadingBar)
		{
			// At 60 fps the factor is about 0.167, closing roughly a sixth of the gap per frame.
			// Lerp clamps the factor to 1, so frames of 0.1 s or longer jump straight to the
			// target.
			m_loadingBar.fillAmount = Mathf.Lerp(m_loadingBar.fillAmount, m_fCurrentProgress, Time.deltaTime / 0.1f); 
			
			// Snaps the last sliver so the fill reaches the target exactly.
			if(Mathf.Abs((m_fCurrentProgress - m_loadingBar.fillAmount)) < 0.001f)
			{
				m_loadingBar.fillAmount = m_fCurrentProgress;
			}	
		}
	}
	
	private void SetLoadingBar(float fillAmount, string strText)
	{
		// The bar check also guards the label write, so the text is not set when there is no bar.
		if(m_loadingBar)
		{
			m_loadingBar.fillAmount = fillAmount;
			m_progressLabel.text = strText;
		}
	}
	
}
