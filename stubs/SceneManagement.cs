// Stand-in for the Unity engine: scenes, built by builders that the host registers by name in build order.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	internal class SceneData {
		public string name;
		public int buildIndex;
		public bool loaded = true, building;
		public readonly List<GameObject> roots = new List<GameObject>();
		public readonly List<GameObject> created = new List<GameObject>();
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene : IEquatable<Scene> {
		internal readonly SceneData d;
		internal Scene(SceneData d) { this.d = d; }
		public string name => d?.name;
		public int buildIndex => d?.buildIndex ?? -1;
		public bool isLoaded => d != null && d.loaded;
		public bool IsValid() => isLoaded;
		public GameObject[] GetRootGameObjects() {
			var list = new List<GameObject>();
			GetRootGameObjects(list);
			return list.ToArray();
		}
		public void GetRootGameObjects(List<GameObject> rootGameObjects) {
			rootGameObjects.Clear();
			if (isLoaded) rootGameObjects.AddRange(d.roots);
		}
		public bool Equals(Scene o) => d == o.d;
		public override bool Equals(object o) => o is Scene s && Equals(s);
		public override int GetHashCode() => d?.GetHashCode() ?? 0;
		public static bool operator ==(Scene a, Scene b) => a.d == b.d;
		public static bool operator !=(Scene a, Scene b) => a.d != b.d;
	}

	public static class SceneManager {
		internal static readonly List<(string name, Action build)> builds = new List<(string, Action)>();
		internal static readonly List<SceneData> loaded = new List<SceneData>();
		static SceneData active, ddol;

		internal static SceneData Ddol => ddol ??= new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };
		internal static IEnumerable<SceneData> All() {
			foreach (SceneData s in loaded.ToArray()) yield return s;
			if (ddol != null) yield return ddol;
		}
		internal static SceneData ActiveOrNew() {
			if (active == null) {
				active = new SceneData { name = "", buildIndex = -1 };
				loaded.Add(active);
			}
			return active;
		}
		internal static void Clear() {
			builds.Clear();
			loaded.Clear();
			active = ddol = null;
		}

		public static int sceneCount => loaded.Count;

		public static bool SetActiveScene(Scene scene) {
			if (!scene.isLoaded || scene.d == ddol) return false;
			active = scene.d;
			return true;
		}
		public static Scene GetSceneByName(string name) => new Scene(loaded.Find(s => s.name == name));

		static int IndexOf(string name) {
			int i = builds.FindIndex(b => b.name == name);
			if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return i;
		}
		static bool Valid(int index) {
			if (index >= 0 && index < builds.Count) return true;
			Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		/// <summary>
		/// The scene is built inside this call here, while Unity's LoadScene completes only in the
		/// next frame.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
			int i = IndexOf(sceneName);
			if (i >= 0) Load(i, mode);
		}
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) {
			if (Valid(sceneBuildIndex)) Load(sceneBuildIndex, mode);
		}
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
			int i = IndexOf(sceneName);
			return i < 0 ? null : Queue(i, mode);
		}
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
			Valid(sceneBuildIndex) ? Queue(sceneBuildIndex, mode) : null;
		static AsyncOperation Queue(int index, LoadSceneMode mode) {
			var op = new AsyncOperation { action = () => Load(index, mode) };
			Engine.ops.Add(op);
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
		public static AsyncOperation UnloadSceneAsync(Scene scene) {
			if (!scene.isLoaded || scene.d == ddol) throw new ArgumentException("Scene to unload is invalid");
			// Unloading happens inside the call and the returned operation is already done, where
			// Unity unloads over later frames; the last loaded scene can also be unloaded here,
			// which Unity refuses.
			Unload(scene.d);
			return new AsyncOperation().Finish();
		}

		static void Unload(SceneData s) {
			loaded.Remove(s);
			s.loaded = false;
			if (active == s) active = loaded.Count > 0 ? loaded[0] : null;
			foreach (GameObject g in s.roots.ToArray()) Engine.DestroyNow(g);
		}

		// The builder makes the scene's objects; their Awake and OnEnable run after it returns, in creation order.
		static void Load(int index, LoadSceneMode mode) {
			if (mode == LoadSceneMode.Single) foreach (SceneData old in loaded.ToArray()) Unload(old);
			var s = new SceneData { name = builds[index].name, buildIndex = index, building = true };
			loaded.Add(s);
			if (mode == LoadSceneMode.Single || active == null) active = s;
			SceneData outer = Engine.building;
			Engine.building = s;
			try {
				builds[index].build();
			} catch (Exception e) {
				Debug.LogException(e);
			} finally {
				Engine.building = outer;
				s.building = false;
			}
			GameObject[] made = s.created.ToArray();
			s.created.Clear();
			foreach (GameObject g in made) {
				if (!Engine.Live(g)) continue;
				foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour b) Engine.Wake(b);
			}
		}
	}
}
