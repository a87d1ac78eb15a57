using System.IO;
using UnityEngine;

/// <summary>A new player for each test: no objects, and PlayerPrefs in a new empty file.</summary>
static class Fresh
{
	public static void Player()
	{
		PlayerLoop.Reset();
		PlayerPrefs.FilePath = Path.GetTempFileName();
		File.Delete(PlayerPrefs.FilePath);
		PlayerPrefs.Reload();
	}
}
