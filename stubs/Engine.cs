// Stand-in for the Unity engine: the player loop (messages, activation, coroutines, Destroy, Instantiate) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSecondsRealtime : YieldInstruction {
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
	}

	public class AsyncOperation : YieldInstruction {
		internal Action action;
		public bool isDone { get; private set; }
		/// <summary>
		/// Progress is fixed at 0.9 until done in this stub; in Unity it climbs from 0 while
		/// loading and stays at 0.9 only while activation is held back.
		/// </summary>
		public float progress => isDone ? 1 : 0.9f;
		public bool allowSceneActivation { get; set; } = true;
		internal AsyncOperation Finish() {
			isDone = true;
			return this;
		}
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object wait;
		internal int frame;
		internal double wake;
	}

	internal static class Engine {
		/// <summary>
		/// Each Frame moves time on by this fixed 1/30 second, times timeScale for scaled time, in
		/// this stub. Unity's deltaTime and real time follow the measured length of each frame.
		/// </summary>
		internal const double Dt = 1.0 / 30, Eps = 1e-6;
		internal static readonly List<Component> all = new List<Component>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> ops = new List<AsyncOperation>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<(Object obj, double at)> later = new List<(Object, double)>();
		internal static SceneData building;
		internal static double scaledTime, realTime;
		internal static bool inFrame;
		internal static GameObject clickTarget;

		internal static void Clear() {
			all.Clear(); routines.Clear(); ops.Clear(); doomed.Clear(); later.Clear();
			building = null; clickTarget = null; inFrame = false;
			scaledTime = realTime = 0;
		}

		internal static bool Live(GameObject g) => !g.destroyed && g.sceneData != null && !g.sceneData.building && g.activeInHierarchy;
		internal static SceneData SceneForNew() => building ?? SceneManager.ActiveOrNew();

		internal static void SetScene(GameObject g, SceneData s) {
			g.sceneData = s;
			foreach (Transform k in g.tr.kids) SetScene(k.go, s);
		}
		internal static void MoveToScene(GameObject root, SceneData s) {
			root.sceneData?.roots.Remove(root);
			SetScene(root, s);
			s?.roots.Add(root);
			if (s != null && s.building) AddCreated(root, s);
		}
		static void AddCreated(GameObject g, SceneData s) {
			if (!s.created.Contains(g)) s.created.Add(g);
			foreach (Transform k in g.tr.kids) AddCreated(k.go, s);
		}

		// Messages are found by name on the script's own class and its bases, private ones too.
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo Method(Type type, string name) {
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod) { m = x; break; }
				}
			}
			return methods[(type, name)] = m;
		}
		internal static bool Send(MonoBehaviour b, string name, object arg = null) {
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			try {
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && b.go.activeInHierarchy) b.StartCoroutine(e);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return true;
		}

		internal static void LiveChanged(GameObject g, bool was) {
			bool now = Live(g);
			if (was && !now) Deactivate(g);
			else if (!was && now) Activate(g);
		}
		internal static void Activate(GameObject g) {
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour b) Wake(b);
			foreach (Transform k in g.tr.kids.ToArray()) if (k.go.selfActive) Activate(k.go);
		}
		internal static void Wake(MonoBehaviour b) {
			if (b.destroyed || !Live(b.go)) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.on && !b.onEnabled && !b.destroyed && Live(b.go)) { b.onEnabled = true; Send(b, "OnEnable"); }
		}
		static void Deactivate(GameObject g) {
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour b) { Disable(b); StopRoutines(b); }
			foreach (Transform k in g.tr.kids.ToArray()) if (k.go.selfActive) Deactivate(k.go);
		}
		internal static void Disable(MonoBehaviour b) {
			if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
		}
		internal static void StopRoutines(MonoBehaviour b) {
			foreach (Coroutine c in routines) if (ReferenceEquals(c.owner, b)) c.done = true;
		}

		internal static void Destroy(Object o, float t) {
			if (Object.IsNull(o)) return;
			if (t > 0) later.Add((o, scaledTime + t));
			else doomed.Add(o);
		}
		internal static void Flush() {
			for (int i = 0; i < later.Count; i++) if (later[i].at <= scaledTime + Eps) { doomed.Add(later[i].obj); later.RemoveAt(i--); }
			while (doomed.Count > 0) {
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			all.RemoveAll(c => c.destroyed);
			routines.RemoveAll(c => c.done);
		}
		internal static void DestroyNow(Object o) {
			if (Object.IsNull(o)) return;
			if (o is GameObject g) {
				if (Live(g)) Deactivate(g);
				CallOnDestroy(g);
				if (g.destroyed) return;
				if (g.tr.par != null) g.tr.par.kids.Remove(g.tr);
				else g.sceneData?.roots.Remove(g);
				MarkDestroyed(g);
			} else if (o is Component c) {
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				if (c is MonoBehaviour b) {
					Disable(b);
					StopRoutines(b);
					if (b.awoken) Send(b, "OnDestroy");
				}
				c.go.comps.Remove(c);
				c.destroyed = true;
			} else o.destroyed = true;
		}
		static void CallOnDestroy(GameObject g) {
			foreach (Component c in g.comps.ToArray()) {
				if (c is MonoBehaviour b && !b.destroyed) {
					StopRoutines(b);
					if (b.awoken) { b.awoken = false; Send(b, "OnDestroy"); }
				}
			}
			foreach (Transform k in g.tr.kids.ToArray()) CallOnDestroy(k.go);
		}
		static void MarkDestroyed(GameObject g) {
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
			foreach (Transform k in g.tr.kids) MarkDestroyed(k.go);
		}

		// Instantiate: a deep copy of the hierarchy; fields copied as Unity serializes them, references into the copy re-pointed.
		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos = null, Quaternion? rot = null) {
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Clone(src, map);
			foreach (KeyValuePair<Object, Object> p in map) {
				if (p.Key is Component c && !(c is Transform)) {
					CopyFields(c, (Component)p.Value, map);
					all.Add((Component)p.Value);
				}
			}
			copy.name = src.name + "(Clone)";
			Transform t = copy.tr;
			if (src.tr.par != null && (parent == null || worldSpace)) {
				t.lp = src.tr.position;
				t.ls = src.tr.lossyScale;
				t.localRotation = src.tr.rotation;
			}
			if (pos != null) {
				t.lp = pos.Value;
				t.localRotation = rot.Value;
			}
			if (parent != null) {
				t.SetParent(parent, worldSpace);
				if (copy.sceneData != null && copy.sceneData.building) AddCreated(copy, copy.sceneData);
			} else {
				MoveToScene(copy, SceneForNew());
				LiveChanged(copy, false);
			}
			return original is Component ? map[original] : copy;
		}
		static GameObject Clone(GameObject src, Dictionary<Object, Object> map) {
			var g = new GameObject(src.name, (SceneData)null) { tag = src.tag, layer = src.layer };
			g.selfActive = src.selfActive;
			if (src.tr is RectTransform) g.tr.MakeRect();
			src.tr.CopyTo(g.tr);
			map[src] = g;
			map[src.tr] = g.tr;
			foreach (Component c in src.comps) {
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform k in src.tr.kids) {
				GameObject kc = Clone(k.go, map);
				kc.tr.par = g.tr;
				g.tr.kids.Add(kc.tr);
			}
			return g;
		}
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map) {
			if (src is Behaviour sb) ((Behaviour)dst).on = sb.on;
			bool engine = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (engine ? !NotSerialized(f) && !f.IsInitOnly : Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}
		static bool NotSerialized(FieldInfo f) => f.IsDefined(typeof(NonSerializedAttribute), false);
		static bool IsSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false);
		static bool Serialized(FieldInfo f) =>
			!f.IsInitOnly && !NotSerialized(f) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType);
		static bool Serializable(Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
			if (t.Assembly == typeof(Object).Assembly) return t.IsValueType;
			return IsSerializable(t) && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object CopyValue(object v, Dictionary<Object, Object> map) {
			switch (v) {
			case null: return null;
			case Object o: return map.TryGetValue(o, out Object c) ? c : o;
			case string _: return v;
			// A UnityEvent field gets a new empty event in this stub, so listeners set up in the
			// Inspector are lost on the copy. Unity copies the persistent listeners.
			case UnityEventBase e: return Activator.CreateInstance(e.GetType());
			case Array a:
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) nl.Add(CopyValue(x, map));
				return nl;
			}
			if (t.IsPrimitive || t.IsEnum || !IsSerializable(t) || t.Assembly == typeof(Object).Assembly || t.Assembly == typeof(object).Assembly) return v;
			object copy = memberwise.Invoke(v, null);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(copy, CopyValue(f.GetValue(copy), map));
			return copy;
		}

		// Coroutines: each routine keeps its own wake-up time, so one WaitForSeconds may serve many routines.
		internal static void Advance(Coroutine c) {
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				c.done = true;
				Debug.LogException(e);
				return;
			}
			if (!more || c.done) { c.done = true; return; }
			object y = c.routine.Current;
			c.wait = y;
			c.frame = Time.frameCount;
			if (y is WaitForSeconds w) c.wake = scaledTime + w.seconds;
			else if (y is WaitForSecondsRealtime r) c.wake = realTime + r.waitTime;
			else if (y is IEnumerator e) c.wait = c.owner.StartCoroutine(e);
		}
		static bool Ready(Coroutine c) {
			if (c.frame >= Time.frameCount) return false;
			switch (c.wait) {
			case WaitForSeconds _: return scaledTime + Eps >= c.wake;
			case WaitForSecondsRealtime _: return realTime + Eps >= c.wake;
			case WaitForEndOfFrame _: return false;
			case AsyncOperation op: return op.isDone;
			case Coroutine o: return o.done;
			default: return true;
			}
		}
		static bool Stopped(Coroutine c) {
			if (!c.done && (c.owner.destroyed || !c.owner.go.activeInHierarchy)) c.done = true;
			return c.done;
		}

		internal static void Frame() {
			inFrame = true;
			Time.frameCount++;
			Time.deltaTime = (float)(Dt * Time.timeScale);
			scaledTime += Dt * Time.timeScale;
			realTime += Dt;
			Input.NextFrame();
			// Every pending operation with activation allowed completes in the very next frame
			// here, whereas Unity's loading can span several frames.
			foreach (AsyncOperation op in ops.ToArray()) {
				if (!op.allowSceneActivation) continue;
				ops.Remove(op);
				op.action?.Invoke();
				op.Finish();
			}
			GameObject clicked = clickTarget;
			clickTarget = null;
			if (clicked && Live(clicked)) {
				foreach (Component c in clicked.comps.ToArray()) if (c is MonoBehaviour b && b.on && !b.destroyed) Send(b, "OnMouseDown");
			}
			Physics.Step();
			Component[] list = all.ToArray();
			foreach (Component c in list) {
				if (c is MonoBehaviour b && !b.started && b.awoken && b.on && !b.destroyed && Live(b.go)) {
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (Component c in list) if (Runs(c)) Send((MonoBehaviour)c, "Update");
			foreach (Coroutine c in routines.ToArray()) if (!Stopped(c) && Ready(c)) Advance(c);
			foreach (Component c in all.ToArray()) if (Runs(c)) Send((MonoBehaviour)c, "LateUpdate");
			// End-of-frame waits resume right after LateUpdate, because this stub has no rendering
			// step. In Unity they resume after the frame has been rendered, which is what lets a
			// routine read the drawn screen there.
			foreach (Coroutine c in routines.ToArray()) if (c.wait is WaitForEndOfFrame && !Stopped(c)) Advance(c);
			Flush();
			inFrame = false;
		}
		static bool Runs(Component c) => c is MonoBehaviour b && b.started && b.on && !b.destroyed && Live(b.go);
	}
}
