// Stand-in for the Unity engine: camera, renderers, materials, sprites, textures, text meshes, particles, animator and audio; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Rect {
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Camera : Behaviour {
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float fieldOfView { get; set; } = 60;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
		public int cullingMask { get; set; } = -1;
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);

		// The enabled camera on an active object tagged MainCamera.
		public static Camera main {
			get {
				foreach (Component c in Engine.all) {
					if (c is Camera cam && cam.enabled && !cam.destroyed && cam.go.CompareTag("MainCamera") && Engine.Live(cam.go)) return cam;
				}
				return null;
			}
		}

		// The camera looks along +z, unrotated; z of the point is its distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float w = Screen.width, h = Screen.height;
			float halfH = orthographic ? orthographicSize : position.z * (float)Math.Tan(fieldOfView * Math.PI / 360);
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / w * 2 - 1) * halfH * w / h, c.y + (position.y / h * 2 - 1) * halfH, c.z + position.z);
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(string name) { this.name = name; }
		public Material(Material source) {
			name = source.name;
			foreach (var p in source.colors) colors[p.Key] = p.Value;
			foreach (var p in source.floats) floats[p.Key] = p.Value;
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : default;
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float f) ? f : 0;
		internal override Object CloneAsset() => new Material(this) { name = name + "(Clone)" };
	}

	public class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	public class Texture : Object {
		public virtual int width => 0;
		public virtual int height => 0;
	}

	public class Texture2D : Texture {
		readonly int w, h;
		Color[] px;
		public Texture2D(int width, int height) {
			w = width;
			h = height;
			px = new Color[w * h];
			name = "";
		}
		public override int width => w;
		public override int height => h;
		public Color[] GetPixels() => (Color[])px.Clone();
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
			Check(x, y, blockWidth, blockHeight);
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) Array.Copy(px, (y + j) * w + x, r, j * blockWidth, blockWidth);
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			Check(x, y, blockWidth, blockHeight);
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, px, (y + j) * w + x, blockWidth);
		}
		// The screen is plain: the main camera's background colour, or black.
		public void ReadPixels(Rect source, int destX, int destY) {
			Camera cam = Camera.main;
			Color c = cam != null ? cam.backgroundColor : Color.black;
			c.a = 1;
			for (int j = destY; j < Math.Min(h, destY + (int)source.height); j++) {
				for (int i = destX; i < Math.Min(w, destX + (int)source.width); i++) px[j * w + i] = c;
			}
		}
		/// <summary>
		/// Empty here; in Unity it uploads the pixel changes to the GPU.
		/// </summary>
		public void Apply() { }
		void Check(int x, int y, int bw, int bh) {
			if (x < 0 || y < 0 || bw < 0 || bh < 0 || x + bw > w || y + bh > h) throw new ArgumentException("Texture rectangle is out of bounds");
		}
		internal override Object CloneAsset() {
			var t = (Texture2D)base.CloneAsset();
			t.px = (Color[])px.Clone();
			return t;
		}
	}

	public class Renderer : Component {
		Material shared;
		[NonSerialized] bool owned;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get => shared; set { shared = value; owned = false; } }
		// The first read gives this renderer its own copy, as in Unity.
		public Material material {
			get {
				if (!owned) {
					shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material("Default-Material (Instance)");
					owned = true;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer {
		Vector3[] points = { Vector3.zero, Vector3.forward };
		public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
		public float startWidth { get; set; } = 1;
		public float endWidth { get; set; } = 1;
		public bool useWorldSpace { get; set; } = true;
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public Vector3 GetPosition(int index) => points[index];
		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= points.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
			else points[index] = position;
		}
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class ParticleSystem : Component {
		[NonSerialized] bool playing;
		public bool isPlaying => playing;
		/// <summary>
		/// withChildren is ignored here, whereas Unity also plays or stops the child particle
		/// systems.
		/// </summary>
		public void Play(bool withChildren = true) { playing = true; }
		public void Stop(bool withChildren = true) { playing = false; }
	}

	public struct AnimatorStateInfo {
		public float length => 0;
	}

	// No clips are played here, so every state lasts 0 seconds.
	public class Animator : Behaviour {
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
	}

	public class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		[NonSerialized] bool playing;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		/// <summary>
		/// isPlaying stays true until Stop is called, even for a clip that does not loop; in Unity
		/// it turns false when such a clip ends.
		/// </summary>
		public bool isPlaying => playing;
		public void Play() {
			if (!enabled || !gameObject.activeInHierarchy) Debug.LogWarning("Can not play a disabled audio source");
			else playing = true;
		}
		public void Stop() { playing = false; }
	}
}

namespace UnityEngine.Audio {
	public class AudioMixerSnapshot : Object {
		public static AudioMixerSnapshot last;
		public AudioMixerSnapshot(string name) { this.name = name; }
		/// <summary>
		/// No mixer changes here: the call only records the snapshot in last and prints a line,
		/// where Unity blends the mixer toward the snapshot over timeToReach seconds.
		/// </summary>
		public void TransitionTo(float timeToReach) {
			last = this;
			Driver.Output?.Invoke("Audio snapshot " + name + " in " + timeToReach + " s");
		}
	}
}
