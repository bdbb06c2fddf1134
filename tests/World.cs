using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from a clean stand-in with its own PlayerPrefs folder and the game's statics
/// as a fresh start leaves them; a test fails when anything logged an error.
/// </summary>
public abstract class World : IDisposable {
	protected World() {
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		Driver.Reset(dir);
		Scenes.Register();
		Driver.RegisterScene("Empty", () => { });
		DataPreferance.currentGameState = DataPreferance.GameState.None;
		DataPreferance.playerGravityEnabled = false;
		ManagerUIOffers.isUserAgreeRVideo = ManagerUIOffers.isReviveByAnything = false;
		ManagerUISettings.isInSettingsPanel = ManagerUISettings.enablePanelScrolling = false;
		ManagerUIScore.continousFailed = 0;
		Ads0Manager.videoReady = true;
		Ads0Manager.videoSkipped = false;
		DeviceShareSheet.lastText = DeviceShareSheet.lastUrl = null;
		DeviceShareSheet.lastImage = null;
	}

	public void Dispose() {
		Assert.Equal(0, Driver.ErrorCount);
	}

	protected static void Open(string scene) {
		SceneManager.LoadScene(scene);
		Driver.Step();
	}

	protected static T Get<T>(string name) where T : Component {
		return Driver.Find(name).GetComponent<T>();
	}

	protected static bool On(string name) => Driver.Find(name) != null;
	protected static string Label(string name) => Get<Text>(name).text;
	protected static void Tap(string name) { Assert.True(Driver.Click(name), name); Driver.Seconds(0.1f); }
}
