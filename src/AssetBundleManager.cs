using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class AssetBundleManager
{
	/// <summary>
	/// Keyed by bundle url. For duplicate urls, the first version stored wins.
	/// </summary>
	public static Dictionary<string, int> assetbundleVersion;
	public static Dictionary<string, string> assetbundleCategory;
	
	class AssetBundleRef
	{
		public AssetBundle assetBundle = null;
		public int version = 0;
		public string url;
		
		public AssetBundleRef(string strUrlIn, int intVersionIn)
		{
			url = strUrlIn;
			version = intVersionIn;
		}
	}
	static Dictionary<string, AssetBundleRef> loadedAssetBundlesRef = new Dictionary<string, AssetBundleRef>();
	
	// Static constructor to inialize the dictionaries so we do not need null-checks everywhere.
	static AssetBundleManager()
	{
		assetbundleVersion = new Dictionary<string, int>();
		assetbundleCategory = new Dictionary<string, string>();
		loadedAssetBundlesRef = new Dictionary<string, AssetBundleRef>();
	}
	
	// Store the version number associated with the path key 
	public static void SetAssetBundleVesion(string url, int version)
	{
		// Duplicate urls are ignored, so a later version for the same url does not replace the
		// first.
		if(assetbundleVersion.ContainsKey(url))
		return;
			
		assetbundleVersion.Add(url, version);
		
	}
	
	// Store the path associated with the category key 
	public static void SetAssetBundleCategory(string category, string url)
	{
		// Each category maps to one url, and later duplicates are ignored.
		if(assetbundleCategory.ContainsKey(category))
		return;
			
		assetbundleCategory.Add(category, url);		
	}
	
	public static int GetAssetBundleVesion(string url)
	{
		// An unknown url gives -1, which still forms a key, for example "bundleA-1".
		int version = -1;
		bool bRet = assetbundleVersion.TryGetValue(url, out version);
		
		if(bRet == false)
			return -1;
		
		return version;
	}
	
	// Get a loaded assetbundle that has already been loaded
	public static AssetBundle GetAssetBundle (string url)
	{
		// The key is the url with the version appended, so "bundleA" at version 3 gives
		// "bundleA3". It must match the keys built at load and unload.
		string key = url + GetAssetBundleVesion(url).ToString();
		
		AssetBundleRef currentRef;
		
		if (loadedAssetBundlesRef.TryGetValue(key, out currentRef))
		{
			return currentRef.assetBundle;
		}
		else
		{
			return null;
		}
	}
	
	public static AssetBundle GetAssetBundleByCategory(string category)
	{	
		string url = string.Empty;
		
		bool bRet = assetbundleCategory.TryGetValue(category, out url);
		
		if(bRet == false)
			return null;
		
		return GetAssetBundle(url);
	}
	
	// Download and Store AssetBundle with AssetBundleRef storage
	
	public static IEnumerator LoadAssetBundleByCategory (string category)
	{
		string url = string.Empty;
		
		bool bRet = assetbundleCategory.TryGetValue(category, out url);
		
		if(bRet == false)
			yield break;
		
		string keyName = url + GetAssetBundleVesion(url).ToString();
		
		if(loadedAssetBundlesRef.ContainsKey(keyName))
			yield break;

		Debug.Log ("LOADING ASSET " + category + "   " + url);
		
		// Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
		using (WWW www = WWW.LoadFromCacheOrDownload(url, GetAssetBundleVesion(url)))
		{
			yield return www;
			
			// On error nothing is stored, so a later call downloads again.
			if (www.error != null)
			{
				Debug.Log ("WWW download : " + www.error);
			}
			else
			{
				AssetBundleRef abRef = new AssetBundleRef(url, GetAssetBundleVesion(url));
				abRef.assetBundle = www.assetBundle;
				loadedAssetBundlesRef.Add(keyName, abRef);
			}
		}
	}
	
	public static void UnloadByCategory(string category, bool allObjects)
	{
		string url = string.Empty;
		
		bool bRet = assetbundleCategory.TryGetValue(category, out url);
		
		if(bRet == false)
			return;
		
		string key = url + GetAssetBundleVesion(url).ToString();
		AssetBundleRef currentRef;
		
		if (loadedAssetBundlesRef.TryGetValue(key, out currentRef))
		{
			// With allObjects true, Unload also destroys objects already loaded from the bundle.
			currentRef.assetBundle.Unload(allObjects);
			currentRef.assetBundle = null;
			loadedAssetBundlesRef.Remove(key);
			
			Debug.LogWarning("REMOVE : " + key);
		}
	}
}  
