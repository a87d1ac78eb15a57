using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The first scene: LogoControl, which resets a first launch's save, plays the movie
		/// and loads Title.</summary>
		static void Logo()
		{
			Sound();
			Child<LogoControl>(UIRoot(), "LogoControl");
		}
	}
}
