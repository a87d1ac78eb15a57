using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The first scene: LogoControl, which resets a first launch's save, checks the version,
		/// plays the movie and loads Title; and AssetBundleDownloader with its bar and labels, which
		/// fetches the content version file and bundles from the game host.</summary>
		static void Logo()
		{
			Sound();
			Transform root = UIRoot();
			Child<LogoControl>(root, "LogoControl");
			AssetBundleDownloader downloader = Child<AssetBundleDownloader>(root, "AssetBundleDownloader");
			downloader.m_versionFilePath = "http://game.example:8282/ResourceVersion.xml";
			downloader.m_loadingBar = Child<UISprite>(downloader.transform, "LoadingBar");
			downloader.m_loadingBar.spriteName = "logo_loading_bar";
			downloader.m_loadingBar.fillAmount = 0f;
			downloader.m_progressLabel = Child<UILabel>(downloader.transform, "Progress");
			downloader.m_nowLoadingLabel = Child<UILabel>(downloader.transform, "NowLoading");
			downloader.m_versionCheckLabel = Child<UILabel>(downloader.transform, "VersionCheck");
			downloader.m_errorLabel = Child<UILabel>(downloader.transform, "Error");
			foreach (UILabel shownLater in new[] { downloader.m_nowLoadingLabel, downloader.m_versionCheckLabel, downloader.m_errorLabel }) shownLater.gameObject.SetActive(false);
			downloader.m_playerDataLoader = Child(root, "PlayerDataLoader");
			downloader.m_playerDataLoader.SetActive(false);
		}
	}
}
