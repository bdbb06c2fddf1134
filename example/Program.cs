/*
 * A console host drives a scene by script. Main resets the Driver and registers the scenes built
 * in code. It then applies the option flags to the static platform, network and ad state, loads
 * the scene named first, and steps once. After that it reads standard input line by line and hands
 * each command to Run, which calls Driver.Step after any input it handles. Show prints the active
 * hierarchy. The loop ends at the end of input or once the Driver reports a quit request.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Console host: opens a scene, then runs one typed command a line from standard input.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		// With no scene name, Main prints usage and exits with code 2.
		if (args.Length == 0) {
			Console.Error.WriteLine("usage: dotnet run --project example -- SCENE [--platform Android|iOS|Tizen|Desktop] [--offline] [--no-video] [--skip-video]");
			Environment.Exit(2);
		}
		Driver.Reset();
		Scenes.Register();
		// args[0] is the scene name, so options start at index 1, and unknown options are ignored.
		for (int i = 1; i < args.Length; i++) {
			if (args[i] == "--offline") {
				Application.internetReachability = NetworkReachability.NotReachable;
			}
			else if (args[i] == "--no-video") {
				Ads0Manager.videoReady = false;
			}
			else if (args[i] == "--skip-video") {
				Ads0Manager.videoSkipped = true;
			}
			else if (args[i] == "--platform" && i + 1 < args.Length) {
				// ++i consumes the value. Desktop, or any name not listed, leaves
				// Application.platform as it was.
				switch (args[++i]) {
				case "Android": Application.platform = RuntimePlatform.Android; break;
				case "iOS": Application.platform = RuntimePlatform.IPhonePlayer; break;
				case "Tizen": Application.platform = RuntimePlatform.TizenPlayer; break;
				}
			}
		}
		// Options are applied before the load, so the scene's objects start with the chosen flags.
		SceneManager.LoadScene(args[0]);
		Driver.Step();
		string line;
		// QuitRequested is checked first, so no line is read once a quit is requested.
		while (!Driver.QuitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Driver.Output("> " + line);
			try {
				Run(line);
			} catch (FormatException) {
				Driver.Output("not a number: " + line);
			}
		}
		if (Driver.QuitRequested) Driver.Output("quit");
	}

	static void Run(string line) {
		// The command ends at the first space. "click  btnPlay" gives arg "btnPlay" after
		// trimming, and "hold" gives an empty arg.
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (cmd) {
		// wait and show return before the closing Step, as do the error cases; every other handled
		// command falls through to it.
		case "wait": Driver.Seconds(float.Parse(arg, CultureInfo.InvariantCulture)); return;
		case "click":
			if (!Driver.Click(arg)) Driver.Output("no such object: " + arg);
			break;
		case "key":
			KeyCode key;
			// Matching ignores case, so "space" finds KeyCode.Space. An unknown key returns
			// without stepping.
			if (!Enum.TryParse(arg, true, out key)) {
				Driver.Output("no such key: " + arg);
				return;
			}
			Driver.Key(key);
			break;
		case "hold": Driver.Press(); break;
		case "release": Driver.Release(); break;
		// The invariant culture makes "0.5" parse the same on any locale; "0,5" throws.
		case "drag": Driver.Drag(float.Parse(arg, CultureInfo.InvariantCulture)); break;
		case "resume": Driver.ApplicationPause(false); break;
		case "show": Show(); return;
		default:
			Driver.Output("unknown command: " + cmd + " (wait S, click NAME, key NAME, hold, release, drag DX, resume, show)");
			return;
		}
		Driver.Step();
	}

	/// <summary>
	/// Prints the screen: every active object, one a line, indented by depth, with what it shows.
	/// </summary>
	public static void Show() {
		foreach (GameObject root in Driver.Roots()) Show(root.transform, 0);
	}

	static void Show(Transform t, int depth) {
		GameObject go = t.gameObject;
		// An inactive object ends the walk for its whole subtree.
		if (!go.activeInHierarchy) return;
		// Each level of depth adds two spaces of indent.
		var s = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
		if (go.tag != "Untagged") s.Append(" #").Append(go.tag);
		Text text = go.GetComponent<Text>();
		if (text) s.Append(" \"").Append(text.text).Append('"');
		TextMesh mesh = go.GetComponent<TextMesh>();
		// A Text is printed even when empty, but a TextMesh only when it has text.
		if (mesh && !string.IsNullOrEmpty(mesh.text)) s.Append(" \"").Append(mesh.text).Append('"');
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		// A disabled renderer prints "hidden"; otherwise the sprite's name or "no sprite".
		if (sr) s.Append(!sr.enabled ? " hidden" : sr.sprite ? " sprite " + sr.sprite.name : " no sprite");
		LineRenderer line = go.GetComponent<LineRenderer>();
		// Only lines with at least two points print, shown by their first and last point.
		if (line && line.positionCount > 1) s.Append(" line ").Append(line.GetPosition(0)).Append(" to ").Append(line.GetPosition(line.positionCount - 1));
		Image image = go.GetComponent<Image>();
		if (image) {
			if (!image.enabled) s.Append(" hidden");
			if (image.sprite) s.Append(" sprite ").Append(image.sprite.name);
			if (image.color != Color.white) s.Append(" colour ").Append(image.color);
			// Fill prints only below 1, with at most two decimals: 0.333 prints as 0.33, 0.5 as
			// 0.5.
			if (image.fillAmount < 1) s.Append(" fill ").Append(image.fillAmount.ToString("0.##"));
		}
		RawImage raw = go.GetComponent<RawImage>();
		if (raw && raw.texture) s.Append(" texture ").Append(raw.texture.width).Append('x').Append(raw.texture.height);
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio && audio.isPlaying) s.Append(" playing");
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group && group.alpha < 1) s.Append(" alpha ").Append(group.alpha.ToString("0.##"));
		Driver.Output(s.ToString());
		// Children follow their parent depth first, one level deeper.
		foreach (Transform child in t) Show(child, depth + 1);
	}
}
