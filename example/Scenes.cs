/*
 * Register names the scene builders for the Driver. Child creates a named GameObject, placed at
 * the scene root when no parent is given, and Child<T> adds a component to it and returns that
 * component. Every builder in Scenes uses these two helpers. Board builds a piece prefab, the game
 * object holding the pieces and lines, and its UI under an object named Canvas, with every
 * reference set by hand rather than through Fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The scenes as Unity's scene files hold them, built in code. Objects are named after the fields
/// that point at them.
/// </summary>
public static partial class Scenes {
	/// <summary>
	/// Build order, as the code loads by index: Splash (0), GameUI (1), GamePlay3 (2).
	/// </summary>
	public static void Register() {
		Driver.RegisterScene("Splash", Splash);
		Driver.RegisterScene("GameUI", GameUI);
		Driver.RegisterScene("GamePlay3", GamePlay3);
		Driver.RegisterScene("Board", Board);
		Driver.RegisterScene("GamePlay1", GamePlay1);
	}

	static GameObject Child(Transform parent, string name) {
		var go = new GameObject(name);
		// Unity's bool test counts a null parent as false, which leaves the object at the scene
		// root. false keeps its local transform unchanged when parenting.
		if (parent) go.transform.SetParent(parent, false);
		return go;
	}

	static T Child<T>(Transform parent, string name) where T : Component {
		// The GameObject is reached through the returned component's gameObject or transform.
		return Child(parent, name).AddComponent<T>();
	}

	public static void Board() {
		var cam = Child<Camera>(null, "Main Camera");
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.transform.position = new Vector3(2, 3, -10);
		Child<EventSystem>(null, "EventSystem");
		Child<Ads0Manager>(null, "Ads0Manager");

		var piece = Driver.Prefab("playerMain");
		piece.AddComponent<SpriteRenderer>();
		piece.AddComponent<TrailRenderer>();
		piece.AddComponent<BoxCollider>();
		piece.AddComponent<GMPiece>();
		// Each copy of the piece carries a TextMesh child for its number.
		Child<TextMesh>(piece.transform, "mtext_num");

		var game = Child<GMSholoGoti>(null, "GMSholoGoti");
		Transform root = game.transform;
		game.ParentPieces = Child(root, "ParentPieces").transform;
		game.ParentLines = Child(root, "ParentLines").transform;
		game.playerMain = piece;
		game.pieceSelectedMark = Child<SpriteRenderer>(root, "pieceSelectedMark").gameObject;
		game.pieceSelectedMark.GetComponent<SpriteRenderer>().sprite = new Sprite("selected");
		// The selection mark starts switched off.
		game.pieceSelectedMark.SetActive(false);
		game.sPlayer1 = new Sprite("player1");
		game.sPlayer2 = new Sprite("player2");
		game.material = new Material("line");

		var ui = game.gameObject.AddComponent<GMSholoGotiUI>();
		Transform canvas = Child(null, "Canvas").transform;
		// The pause buttons go under panelPauseMenu and the game-over items under panelGameOver.
		// The option button and the per-player texts sit directly under Canvas.
		ui.panelPauseMenu = Child(canvas, "panelPauseMenu");
		Transform pause = ui.panelPauseMenu.transform;
		ui.btnPlayerSingle = Child<Button>(pause, "btnPlayerSingle");
		ui.btnPlayerDual = Child<Button>(pause, "btnPlayerDual");
		ui.btnPlayerOnline = Child<Button>(pause, "btnPlayerOnline");
		ui.btnPausePlayAgain = Child<Button>(pause, "btnPausePlayAgain");
		ui.btnPauseExit = Child<Button>(pause, "btnPauseExit");
		ui.panelGameOver = Child(canvas, "panelGameOver");
		Transform over = ui.panelGameOver.transform;
		ui.gameOverTitle = Child<Text>(over, "gameOverTitle");
		ui.btnGOPlayAgain = Child<Button>(over, "btnGOPlayAgain");
		ui.btnGOExit = Child<Button>(over, "btnGOExit");
		ui.btnOption = Child<Button>(canvas, "btnOption");
		ui.textEatTimeP1 = Child<Text>(canvas, "textEatTimeP1");
		ui.textEatTimeP2 = Child<Text>(canvas, "textEatTimeP2");
		ui.textRemainP1UP = Child<Text>(canvas, "textRemainP1UP");
		ui.textRemainP2UP = Child<Text>(canvas, "textRemainP2UP");
		ui.textRemainP1Down = Child<Text>(canvas, "textRemainP1Down");
		ui.textRemainP2Down = Child<Text>(canvas, "textRemainP2Down");
	}
}
