// Stand-in for the Unity engine: the driver that the host and the tests use to register scenes, run frames and give input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine {
	public static class Driver {
		public static int ErrorCount;
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested;
		public static Vector3 MousePosition = new Vector3(540, 960, 0);

		// Destroys every object (OnDisable and OnDestroy run) and puts the engine back as at start.
		public static void Reset(string dataPath = null) {
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
			Engine.inFrame = false;
			Engine.building = null;
			Action<string> output = Output;
			Output = null;
			foreach (GameObject g in new List<GameObject>(Roots())) Engine.DestroyNow(g);
			Output = output;
			SceneManager.Clear();
			Engine.Clear();
			Physics.Clear();
			Input.Clear();
			EventSystem.systems.Clear();
			MousePosition = new Vector3(540, 960, 0);
			Time.timeScale = 1;
			// Time.frameCount and Time.deltaTime are assigned here, unlike Unity, where both are
			// read-only and the engine sets them each frame.
			Time.frameCount = 0;
			Time.deltaTime = (float)Engine.Dt;
			// Screen.width and Screen.height are assigned here; in Unity they are read-only and
			// report the real window.
			Screen.width = 1080;
			Screen.height = 1920;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			// Application.platform is assigned here, unlike Unity, where it is read-only; after
			// Reset, DataConstants.isAndroid, isIOS and isTizen return false.
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.targetFrameRate = -1;
			Application.lastOpenedURL = null;
			Application.persistentDataPath = dataPath ?? Application.DefaultDataPath();
			Audio.AudioMixerSnapshot.last = null;
			Random.InitState(0);
			PlayerPrefs.Load();
			ErrorCount = 0;
			QuitRequested = false;
		}

		public static void RegisterScene(string name, Action build) { SceneManager.builds.Add((name, build)); }

		public static void Step(int frames = 1) {
			if (Engine.inFrame) return;
			for (int i = 0; i < frames; i++) {
				Engine.Flush();
				Engine.Frame();
			}
		}
		public static void Seconds(float seconds) { Step((int)Math.Ceiling(seconds * 30 - 1e-4)); }

		public static void Press() { Input.pDown = true; }
		public static void Release() { Input.pUp = true; }
		public static void Drag(float dx) { Input.pDx += dx; }
		public static void Key(KeyCode key) { Input.pKeys.Add(key); }

		// A Button's onClick runs at once; any other object gets OnMouseDown next frame, with mouse button 0 down.
		public static bool Click(string nameOrPath) {
			GameObject g = Find(nameOrPath);
			if (g == null) return false;
			Button b = g.GetComponent<Button>();
			if (b != null) {
				try {
					if (b.enabled && b.interactable) b.onClick.Invoke();
				} catch (Exception e) {
					Debug.LogException(e);
				}
				return true;
			}
			Engine.clickTarget = g;
			Input.pDown = true;
			Input.clickRelease = true;
			return true;
		}

		public static GameObject Find(string nameOrPath) {
			string[] parts = nameOrPath.Split('/');
			foreach (GameObject r in Roots()) {
				GameObject f = Search(r, parts);
				if (f != null) return f;
			}
			return null;
		}
		static GameObject Search(GameObject g, string[] parts) {
			if (!g.activeInHierarchy) return null;
			Transform t = g.tr;
			int i = parts.Length - 1;
			while (i >= 0 && t != null && t.go.name == parts[i]) { i--; t = t.par; }
			if (i < 0) return g;
			foreach (Transform k in g.tr.kids.ToArray()) {
				GameObject f = Search(k.go, parts);
				if (f != null) return f;
			}
			return null;
		}

		public static void ApplicationPause(bool paused) {
			foreach (Component c in Engine.all.ToArray()) {
				if (c is MonoBehaviour b && b.on && !b.destroyed && Engine.Live(b.go)) Engine.Send(b, "OnApplicationPause", paused);
			}
		}

		public static IEnumerable<GameObject> Roots() {
			foreach (SceneData s in SceneManager.All()) {
				foreach (GameObject g in s.roots.ToArray()) if (!g.destroyed) yield return g;
			}
		}

		// An asset: in no scene, so it gets no messages and Find does not see it; children parented to it are assets too.
		public static GameObject Prefab(string name) => new GameObject(name, (SceneData)null);
	}
}
