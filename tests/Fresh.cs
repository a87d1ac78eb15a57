using System.IO;
using UnityEngine;

/// <summary>A new player for each test: no objects, signed out, and PlayerPrefs in a new empty file.</summary>
static class Fresh
{
	public static void Player()
	{
		PlayerLoop.Reset();
		FB.Logout();
		// What a new run of the program starts with: the downloader's state and versions are static.
		typeof(AssetBundleDownloader).GetField("m_eLoadAssetState", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
			.SetValue(null, AssetBundleDownloader.eLOAD_ASSET_STATE.LOAD_ASSET_STATE_DOWNLOAD_VERSION_FILE);
		AssetBundleManager.assetbundleVersion.Clear();
		AssetBundleManager.assetbundleCategory.Clear();
		PlayerPrefs.FilePath = Path.GetTempFileName();
		File.Delete(PlayerPrefs.FilePath);
		PlayerPrefs.Reload();
	}

	/// <summary>The host started at a scene, its output and the game's printing caught in Output.</summary>
	public static Host.Runner Host(string scene, params string[] prefs)
	{
		Player();
		File.WriteAllLines(PlayerPrefs.FilePath, System.Array.ConvertAll(prefs, p => p.Replace("=", int.TryParse(p.Substring(p.IndexOf('=') + 1), out _) ? "\ti\t" : "\ts\t")));
		Output = new StringWriter();
		System.Console.SetOut(Output);
		Host.Runner runner = new Host.Runner(Output);
		runner.Start(scene);
		return runner;
	}

	/// <summary>The host at a scene, half a second in, for a player past the first launch, which
	/// gives 5 cubes.</summary>
	public static Host.Runner Entered(string scene, params string[] prefs)
	{
		Host.Runner runner = Host(scene, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Prepend(prefs, "Cube=5")));
		runner.Run("wait 0.5");
		return runner;
	}

	public static StringWriter Output;

	/// <summary>Runs the commands and returns what they printed.</summary>
	public static string Run(this Host.Runner runner, params string[] commands)
	{
		Output.GetStringBuilder().Clear();
		foreach (string command in commands) runner.Execute(command);
		return Output.ToString();
	}

	/// <summary>Builds the scene with the builder and loads it.</summary>
	public static void Scene(System.Action builder)
	{
		Player();
		PlayerLoop.RegisterScene("Test", builder);
		PlayerLoop.LoadScene("Test");
	}
}
