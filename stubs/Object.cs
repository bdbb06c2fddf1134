// Stand-in for the Unity engine: Object with its fake null, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName;
		/// <summary>
		/// Reading or setting the name of a destroyed object works here, whereas Unity throws
		/// MissingReferenceException.
		/// </summary>
		public virtual string name { get => objName; set => objName = value; }

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal void Alive() {
			if (destroyed) throw new MissingReferenceException("The " + GetType().Name + " has been destroyed but is still accessed.");
		}
		internal virtual Object CloneAsset() {
			var c = (Object)MemberwiseClone();
			c.name = name + "(Clone)";
			return c;
		}

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.go;
			if (IsNull(go) || go.sceneData == null) return;
			Engine.MoveToScene(go.transform.root.go, SceneManager.Ddol);
		}
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)Engine.Instantiate(original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Instantiate(original, null, false, position, rotation);
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal Transform tr;
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true;
		internal SceneData sceneData;
		string objTag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Engine.SceneForNew()) { }
		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, SceneData scene) {
			this.name = name;
			tr = new Transform { go = this };
			comps.Add(tr);
			if (scene != null) Engine.MoveToScene(this, scene);
		}

		public Transform transform { get { Alive(); return tr; } }
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is taken as a tag here; Unity throws when a tag is set that the project does
		/// not define.
		/// </summary>
		public string tag { get => objTag; set => objTag = value; }
		/// <summary>
		/// Any int is stored; Unity allows only layers 0 to 31 and rejects others with an error.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (tr.par != null ? tr.par.go.activeInHierarchy : sceneData != null);
		public SceneManagement.Scene scene => new SceneManagement.Scene(sceneData);
		public bool CompareTag(string t) => objTag == t;

		public void SetActive(bool value) {
			Alive();
			if (selfActive == value) return;
			bool was = Engine.Live(this);
			selfActive = value;
			Engine.LiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			Alive();
			if (type == typeof(Transform)) return tr;
			if (type == typeof(RectTransform)) return tr is RectTransform ? tr : tr.MakeRect();
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.all.Add(c);
			if (c is MonoBehaviour b && Engine.Live(this)) Engine.Wake(b);
			return c;
		}

		public T GetComponent<T>() {
			Alive();
			foreach (Component c in comps) if (c is T t) return t;
			return default;
		}
		public Component GetComponent(Type type) {
			Alive();
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			Alive();
			var list = new List<T>();
			foreach (Component c in comps) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Alive();
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in comps.ToArray()) {
					if (c is MonoBehaviour b && !b.destroyed && Engine.Send(b, methodName, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { Alive(); return go; } }
		public Transform transform { get { Alive(); return go.transform; } }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		internal bool on = true;
		public bool enabled {
			get => on;
			set {
				if (on == value) return;
				on = value;
				if (!(this is MonoBehaviour b) || !Engine.Live(go)) return;
				if (value) Engine.Wake(b);
				else Engine.Disable(b);
			}
		}
		public bool isActiveAndEnabled => on && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, onEnabled, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add(c);
			Engine.Advance(c);
			return c;
		}
		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in Engine.routines) if (c.owner == this && c.routine == routine) c.done = true;
		}
		public void StopCoroutine(Coroutine routine) {
			if (routine != null) routine.done = true;
		}
		public void StopAllCoroutines() { Engine.StopRoutines(this); }
	}
}
