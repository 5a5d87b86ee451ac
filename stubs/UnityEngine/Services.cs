// Stand-in for Unity's engine services (UnityEngine): Application, PlayerPrefs, Social, and
// UnityEngine.SceneManagement. Not Unity's code; written from the game's callers.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static int targetFrameRate;
		// From the machine's network state; a test may set it.
		public static NetworkReachability internetReachability = NetworkInterface.GetIsNetworkAvailable()
			? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object value) && value is int i ? i : 0; }
		public static float GetFloat(string key) { return prefs.TryGetValue(key, out object value) && value is float f ? f : 0; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	// No leaderboard service here: a report is printed and not sent.
	public static class Social
	{
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Score " + score + " reported to " + board);
			callback(false);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The scene is loaded at the end of the frame.
		public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
	}
}
