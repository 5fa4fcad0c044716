// Stand-in for the Unity engine's static services: Debug, Time, Application, Screen, WWW, LayerMask and
// SceneManager. Output goes to standard output, as a player's log would.
using System;
using System.IO;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Prints exactly as Log does, with no error mark.
		/// </summary>
		public static void LogError(object message) { Log(message); }
	}

	public static class Time {
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Each frame lasts exactly FrameStep times timeScale, for example 1/30 s at scale 1 and
		/// 1/60 s at 0.5, unlike Unity, which measures the real time that has elapsed.
		/// </summary>
		public static float deltaTime { get { return Host.FrameStep * timeScale; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, LinuxPlayer = 13 }

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? ".", ".local", "share", "td-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public class WWW {
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public struct LayerMask {
		public static int NameToLayer(string layerName) {
			switch (layerName) {
				case "Default": return 0;
				case "UI": return 5;
				case "Grid": return 8;
				case "Creep": return 9;
				default: return -1;
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// Loads at the end of the current frame (Host.Frame).
		public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName); }
	}
}
