using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts every test from a clean stand-in with its own PlayerPrefs folder.</summary>
public abstract class World {
	protected World() {
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		Driver.Reset(dir);
		Scenes.Register();
		Driver.RegisterScene("Empty", () => { });
	}

	protected static void Open(string scene) {
		SceneManager.LoadScene(scene);
		Driver.Step();
	}

	protected static T Get<T>(string name) where T : Component {
		return Driver.Find(name).GetComponent<T>();
	}
}
