// Stand-in for the Unity engine: Transform and RectTransform (hierarchy; position and scale composed through parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Vector3 lp, le, ls = Vector3.one;
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => le; set => le = Norm(value); }
		public Quaternion localRotation { get => Quaternion.Euler(le); set => le = Norm(value.eulerAngles); }
		public Vector3 position {
			// Parent rotation is left out here: world position is the parent's position plus its
			// lossy scale times localPosition, and lossyScale is a plain product of scales, where
			// Unity also rotates by each parent.
			get => par == null ? lp : par.position + Vector3.Scale(par.lossyScale, lp);
			set => lp = par == null ? value : Div(value - par.position, par.lossyScale);
		}
		public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
		public Quaternion rotation {
			get => par == null ? localRotation : par.rotation * localRotation;
			set => localRotation = par == null ? value : Inverse(par.rotation) * value;
		}
		public Vector3 eulerAngles { get => par == null ? le : rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public Transform parent { get => par; set => SetParent(value); }
		public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.kids.Find(k => k.go.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == par) return;
			for (Transform a = p; a != null; a = a.par) if (a == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
			Vector3 wp = position, ws = lossyScale;
			Vector3 we = eulerAngles;
			bool was = Engine.Live(go);
			if (par != null) par.kids.Remove(this); else go.sceneData?.roots.Remove(go);
			par = p;
			if (p != null) {
				p.kids.Add(this);
				if (p.go.sceneData != go.sceneData) Engine.SetScene(go, p.go.sceneData);
			} else go.sceneData?.roots.Add(go);
			if (worldPositionStays) {
				position = wp;
				ls = p == null ? ws : Div(ws, p.lossyScale);
				if ((eulerAngles - we).sqrMagnitude > 1e-6f) eulerAngles = we;
			}
			Engine.LiveChanged(go, was);
		}

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 e) {
			int axes = (e.x != 0 || le.x != 0 ? 1 : 0) + (e.y != 0 || le.y != 0 ? 1 : 0) + (e.z != 0 || le.z != 0 ? 1 : 0);
			if (axes <= 1) le = Norm(le + e);
			else localRotation = localRotation * Quaternion.Euler(e);
		}

		static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		static float D(float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
		static float N(float a) { a %= 360; return a < 0 ? a + 360 : a; }
		static Vector3 Norm(Vector3 v) => new Vector3(N(v.x), N(v.y), N(v.z));

		internal virtual void CopyTo(Transform t) { t.lp = lp; t.le = le; t.ls = ls; }

		internal RectTransform MakeRect() {
			var r = new RectTransform { go = go, par = par, kids = kids };
			CopyTo(r);
			if (par != null) par.kids[par.kids.IndexOf(this)] = r;
			foreach (Transform k in kids) k.par = r;
			go.comps[go.comps.IndexOf(this)] = r;
			go.tr = r;
			destroyed = true;
			return r;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		/// <summary>
		/// Here anchoredPosition is just the x and y of localPosition, while Unity measures it from
		/// the anchor reference point, so the two differ with most anchor settings.
		/// </summary>
		public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
		internal override void CopyTo(Transform t) {
			base.CopyTo(t);
			if (t is RectTransform r) r.sizeDelta = sizeDelta;
		}
	}
}
