/*
 * Keeps one shared AssetBundle in a static field that BUNDLE reads and writes.
 */
using UnityEngine;

public static class EffectLoader
{
	public static AssetBundle m_effectBundle;
	
	public static AssetBundle BUNDLE
	{
		set	{	m_effectBundle = value;	}
		get	{	return m_effectBundle;	}
	}
}
