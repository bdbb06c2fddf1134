// Stand-in for the Unity engine: Time, Debug, Application, Screen, PlayerPrefs (a text file), Resources, LayerMask and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float time => (float)Engine.scaledTime;
		public static float unscaledTime => (float)Engine.realTime;
		public static float realtimeSinceStartup => (float)Engine.realTime;
		public static float deltaTime { get; internal set; } = (float)Engine.Dt;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Debug {
		static string Text(object message) => message == null ? "Null" : message.ToString();
		public static void Log(object message) { Driver.Output?.Invoke(Text(message)); }
		public static void LogWarning(object message) { Driver.Output?.Invoke("Warning: " + Text(message)); }
		public static void LogError(object message) {
			Driver.ErrorCount++;
			Driver.Output?.Invoke("Error: " + Text(message));
		}
		public static void LogException(Exception exception) {
			Driver.ErrorCount++;
			Driver.Output?.Invoke("Exception: " + exception);
		}
		/// <summary>
		/// Both draw nothing here; in Unity they draw debug lines in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
	}

	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, TizenPlayer = 23
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get; internal set; } = DefaultDataPath();
		public static string lastOpenedURL { get; internal set; }

		internal static string DefaultDataPath() =>
			Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
		/// <summary>
		/// Only sets a flag for the host; Unity closes the running player.
		/// </summary>
		public static void Quit() { Driver.QuitRequested = true; }
		/// <summary>
		/// Nothing is opened; the address is stored and printed, while Unity hands it to the system
		/// to open.
		/// </summary>
		public static void OpenURL(string url) {
			lastOpenedURL = url;
			Driver.Output?.Invoke("OpenURL " + url);
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// Kept in playerprefs.txt under Application.persistentDataPath, one "type key value" a line (key and value %-escaped), written on every change.
	public static class PlayerPrefs {
		static Dictionary<string, (char type, string value)> prefs;

		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		internal static void Load() {
			prefs = new Dictionary<string, (char, string)>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath)) {
				string[] p = line.Split(' ');
				if (p.Length == 3 && p[0].Length == 1) prefs[Uri.UnescapeDataString(p[1])] = (p[0][0], Uri.UnescapeDataString(p[2]));
			}
		}
		static Dictionary<string, (char type, string value)> Prefs {
			get { if (prefs == null) Load(); return prefs; }
		}
		static void Set(string key, char type, string value) {
			Prefs[key] = (type, value);
			Save();
		}
		static string Get(string key, char type) => Prefs.TryGetValue(key, out var v) && v.type == type ? v.value : null;

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) {
			string v = Get(key, 'i');
			return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0) {
			string v = Get(key, 'f');
			return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var p in Prefs) lines.Add(p.Value.type + " " + Uri.EscapeDataString(p.Key) + " " + Uri.EscapeDataString(p.Value.value));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Resources {
		/// <summary>
		/// Unloads nothing and returns an operation made by Finish(), while Unity frees assets that
		/// nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation().Finish();
	}

	public struct LayerMask {
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		public int value { get; set; }
		/// <summary>
		/// Only these built-in names are found, so any other name gives -1; Unity also finds layers
		/// named in the project settings.
		/// </summary>
		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(builtIn, layerName);
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute {
		public SpaceAttribute(float height = 8) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.Serialization {
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute {
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}
