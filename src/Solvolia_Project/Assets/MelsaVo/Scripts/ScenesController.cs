/*
 * Wraps Unity scene loading in static helpers that remember which scene is being left, and lists
 * the scene names as constants. Synchronous loads go straight through SceneManager, while
 * asynchronous loads are handed to a LoadingScreen that has to be assigned first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MelsaVo
{
	public class ScenesController : MonoBehaviour
	{
		private static string lastActiveScene;
		private static LoadingScreen loadingScreen;

		public static string LastActiveScene {
			get { return lastActiveScene; }
			set { lastActiveScene = value; }
		}

		public static LoadingScreen LoadingScreen {
			get { return loadingScreen; }
			set { loadingScreen = value; }
		}

		public static string GetActiveSceneName ()
		{
			return SceneManager.GetActiveScene ().name;
		}

		public static bool isActiveScene (string value)
		{
			return GetActiveSceneName () == value;
		}

		public static void LoadScene (string value)
		{
			// Recorded before loading, because the active scene changes once the load completes;
			// LoadSceneAsync does not update this value.
			LastActiveScene = GetActiveSceneName ();
			SceneManager.LoadScene (value);
		}

		public static void LoadSceneAsync (string value)
		{
			LoadingScreen.Load (value);
		}
	}

	public struct Scenes
	{
		public static string Loader {
			get { return "Loader"; }
		}

		public static string Title {
			get { return "Title"; }
		}

		public static string Map {
			get { return "Map"; }
		}

		public static string Gameplay {
			get { return "Gameplay"; }
		}

		public static string Dialogue {
			get { return "Dialogue"; }
		}

		public static string Trophies {
			get { return "Trophies"; }
		}

		public static string Minigame {
			get { return "Minigame"; }
		}
	}
}
