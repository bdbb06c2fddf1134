// Stand-in for the Unity engine: Input, set by the host through Driver; a finger is also mouse button 0, as on a phone.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input {
		internal static bool pDown, pUp, clickRelease;
		internal static float pDx;
		internal static readonly HashSet<KeyCode> pKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool held, down, up;
		static float axisX;
		static Touch[] touchList = new Touch[0];

		internal static void Clear() {
			pDown = pUp = clickRelease = held = down = up = false;
			pDx = axisX = 0;
			pKeys.Clear();
			keys.Clear();
			touchList = new Touch[0];
		}

		// Applies what the host asked for since the last frame; down/up flags and drags last this one frame.
		internal static void NextFrame() {
			down = pDown;
			up = pUp;
			float dx = pDx;
			bool release = clickRelease;
			pDown = pUp = clickRelease = false;
			pDx = axisX = 0;
			keys.Clear();
			keys.UnionWith(pKeys);
			pKeys.Clear();
			if (down) held = true;
			var t = new Touch();
			if (dx != 0) {
				if (held) {
					Driver.MousePosition.x += dx;
					t.deltaPosition = new Vector2(dx, 0);
				} else axisX = dx;
			}
			t.position = Driver.MousePosition;
			t.phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : dx != 0 ? TouchPhase.Moved : TouchPhase.Stationary;
			touchList = held || up ? new[] { t } : new Touch[0];
			if (up) held = false;
			if (release) pUp = true;
		}

		public static Vector3 mousePosition => Driver.MousePosition;
		/// <summary>
		/// Only button 0 ever reports here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Any axis but "Mouse X" reads 0 in this stub, whereas Unity returns the configured axis
		/// and throws for an axis name that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Mouse X" ? axisX : 0;
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];
	}
}
