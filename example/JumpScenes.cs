/*
 * Builds the Splash, GameUI and GamePlay3 scenes in code, plus the platform prefab that GameUI's
 * object pooler copies. Fill does most of the work. By reflection it gives each empty
 * UnityEngine.Object field of a component a new child named after the field, a component on such a
 * child, or an asset made from the field name. Because objects carry their field's name, Hide and
 * Nest then find them with Transform.Find. Fill must therefore run before those calls, and any
 * field set by hand before Fill is kept. Set writes a field by name, which is how array fields,
 * skipped by Fill, get their values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>
	/// Gives every unset serialized reference field of the component a new child of parent (default:
	/// the component's object) named after the field; sprites, materials and snapshots are blank assets.
	/// </summary>
	static void Fill(Component c, Transform parent = null) {
		// Unity's bool test on the Transform treats a missing parent as false, so the component's
		// own object becomes the parent.
		parent = parent ? parent : c.transform;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			Type t = f.FieldType;
			// && binds tighter than ||, so a field is skipped if it is non-public without
			// [SerializeField], if its type is not a UnityEngine.Object, or if it already holds a
			// live object. A private float fails the second test, and a public GameObject set
			// before Fill fails the third.
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || !typeof(UnityEngine.Object).IsAssignableFrom(t) || (f.GetValue(c) as UnityEngine.Object) != null) continue;
			// GameObject fields get a bare child, and Component fields get a child carrying that
			// type. Any other Object type, such as Sprite or Material, is built through Activator
			// with the field name as its one argument, so the type needs a constructor taking a
			// single string.
			f.SetValue(c, t == typeof(GameObject) ? Child(parent, f.Name)
				: typeof(Component).IsAssignableFrom(t) ? Child(parent, f.Name).AddComponent(t)
				: Activator.CreateInstance(t, f.Name));
		}
	}

	static void Set(object target, string field, object value) {
		// GetField returns null for an unknown name, and the SetValue call then throws, as it also
		// does when value does not fit the field's type.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>Moves the named children of root (space-separated) under the object at path into.</summary>
	static void Nest(Transform root, string into, string names) {
		Transform to = root.Find(into);
		// Transform.Find with a plain name looks only at root's direct children, and a name it
		// cannot find yields null, so the SetParent call throws. Passing false to SetParent keeps
		// each moved object's local position, so it keeps its offsets under the new parent.
		foreach (string n in names.Split(' ')) root.Find(n).SetParent(to, false);
	}

	/// <summary>Switches the named children of root off, with an Animator when ManagerUI animates them.</summary>
	static void Hide(Transform root, bool animated, string names) {
		foreach (string n in names.Split(' ')) {
			GameObject g = root.Find(n).gameObject;
			// The Animator is added before the object is switched off, so hidden panels already
			// carry one.
			if (animated) g.AddComponent<Animator>();
			g.SetActive(false);
		}
	}

	public static void Splash() {
		var splash = Child<SplashScreen>(null, "SplashScreen");
		// Fill makes PosObj1 and PosObj2, which are then placed one unit either side of the
		// origin.
		Fill(splash);
		splash.PosObj1.transform.position = new Vector3(-1, 0, 0);
		splash.PosObj2.transform.position = new Vector3(1, 0, 0);
		// Fill gives ElmevoFade its fadeCover, a child carrying the CanvasGroup whose alpha the
		// fade changes.
		Fill(Child<ElmevoFade>(null, "ElmevoFade"));
	}

	public static void GameUI() {
		// Every UI manager sits on this one object. Each is filled with root as the parent, so all
		// their references end up as direct children of root, where Hide and Nest look for them.
		var ui = Child<ManagerUI>(null, "ManagerUI");
		GameObject o = ui.gameObject;
		Transform root = o.transform;
		var settings = o.AddComponent<ManagerUISettings>();
		var shop = o.AddComponent<ManagerUICrtrSelection>();
		var gift = o.AddComponent<ManagerUIGift>();
		var offers = o.AddComponent<ManagerUIOffers>();
		var challenges = o.AddComponent<ManagerUIChallenges>();
		var lottery = o.AddComponent<ManagerUICrtrLottery>();
		var share = o.AddComponent<NativeShare>();
		o.AddComponent<UIExistance>();

		// btnPerCharacter is set before shop is filled, so Fill keeps it.
		shop.btnPerCharacter = Driver.Prefab("btnPerCharacter");
		shop.btnPerCharacter.AddComponent<Button>();
		Fill(shop.btnPerCharacter.AddComponent<ItemButtonCrtr>());
		var crtrs = new ManagerUICrtrSelection.CrtrInfo[8];
		for (int i = 0; i < crtrs.Length; i++) {
			GameObject pf = Driver.Prefab("Crtr_" + i);
			pf.AddComponent<MeshRenderer>();
			// The first three characters cost 50, then 100 * (i - 2): i = 3 costs 100, i = 7 costs
			// 500. The weight cycles from 1 to 4 (i = 5 gives 2), and the rotation speed runs from
			// 100 to 240 in steps of 20.
			crtrs[i] = new ManagerUICrtrSelection.CrtrInfo { price = i < 3 ? 50 : 100 * (i - 2), weigth = 1 + i % 4, rotationSpeed = 100 + 20 * i, crtrImage = new Sprite("crtr_" + i), crtrPFab = pf };
		}
		// Arrays are not UnityEngine.Object, so Fill passes them by; Set writes this one directly.
		Set(shop, "allCharacters", crtrs);

		gift.giftSelectionButton = Driver.Prefab("giftSelectionButton");
		Fill(gift.giftSelectionButton.AddComponent<ItemButtonGift>());
		int[] values = { 10, 20, 30, 50, 75, 100, 200 };
		var gifts = new ManagerUIGift.GiftInfo[values.Length];
		// The special background goes to entries 3 and 6, the 50 and 200 gifts.
		for (int i = 0; i < gifts.Length; i++) gifts[i] = new ManagerUIGift.GiftInfo { giftValue = values[i], giftImage = new Sprite("gift_" + i), isSpecialBG = i == 3 || i == 6 };
		Set(gift, "allGifts", gifts);

		// Each component is filled only in fields still empty, so the buttons set above stay.
		foreach (Component c in new Component[] { ui, settings, shop, gift, offers, challenges, lottery, share }) Fill(c, root);
		var score = Child<ManagerUIScore>(root, "ManagerUIScore");
		Fill(score, root);
		score.imgTotalCoin.localPosition = new Vector3(1.5f, 3.5f, 25);

		var sound = Child<ManagerSound>(root, "ManagerSound");
		string[] sfx = { "button_click", "camera_click", "firework_gift", "shooter_shrink" };
		// One AudioSource child per name, in the array's order. Fill(sound) then puts the rest of
		// sound's references under sound itself, not under root.
		sound.sfxSources = Array.ConvertAll(sfx, n => Child<AudioSource>(sound.transform, n));
		Fill(sound);

		var tutorial = Child<ManagerTutorial>(root, "ManagerTutorial");
		tutorial.tutAttentions = new[] { Child(tutorial.transform, "tutAttenFlat") };
		Fill(tutorial);
		// Hide searches the tutorial object, where both tutAttenFlat and the children Fill made
		// for it sit.
		Hide(tutorial.transform, false, "tutLongPress tutAttenFlat");

		Child<ManagerUserInput>(root, "ManagerUserInput");
		Transform dots = Child<DottedDrag>(root, "DottedDrag").transform;
		// DottedDrag gets seven switched-off Image children, img0 to img6.
		for (int i = 0; i < 7; i++) Child<Image>(dots, "img" + i).gameObject.SetActive(false);

		var coin = Driver.Prefab("GiftCoin");
		coin.AddComponent<SpriteRenderer>().sprite = new Sprite("coin");
		coin.AddComponent<FineTween>();
		coin.AddComponent<FineTween>();
		// The pool copies the coin 20 times under tag_coin_tween and the platform 4 times under
		// tag_mora; both may grow past that.
		Child<ObjectPooler>(root, "ObjectPooler").itemsToPool = new List<ObjectPooler.ObjectPoolItem> {
			new ObjectPooler.ObjectPoolItem { tag = "tag_coin_tween", objectToPool = coin, amountToPool = 20, shouldExpand = true },
			new ObjectPooler.ObjectPoolItem { tag = "tag_mora", objectToPool = Platform(), amountToPool = 4, shouldExpand = true }
		};
		Child<Ads0Manager>(root, "Ads0Manager");

		// What the code finds by name, and the components it reads off the filled objects.
		Child<Text>(ui.panelLoading.transform, "Text_status_f");
		Child<Image>(settings.btnBgMusic.transform, "img_inner");
		Child<Image>(settings.btnSFX.transform, "img_inner");
		settings.panelScrollRect.gameObject.AddComponent<ScrollRect>();
		Child<Image>(gift.btnHome_gift.transform, "img_bg");
		gift.textHourlyGift.gameObject.AddComponent<FineTween>();
		gift.coinBlastParticle.AddComponent<ParticleSystem>();
		shop.btnSocialLIkeGo.gameObject.AddComponent<Image>();
		shop.btnContainerScrollP.gameObject.AddComponent<ScrollRect>();
		GridLayoutGroup grid = shop.btnContainerPanel.gameObject.AddComponent<GridLayoutGroup>();
		grid.constraintCount = 3;
		grid.cellSize = new Vector2(300, 300);
		grid.spacing = new Vector2(20, 20);
		offers.panelDiffOffer.AddComponent<Image>();
		Transform multi = offers.btnMultiOffer.transform;
		multi.gameObject.AddComponent<Image>();
		multi.gameObject.AddComponent<Animator>();
		foreach (string n in "img_rate_us inlay_screenshoot img_win_prize img_free_coin img_video_coin img_invite_friend img_more_games text_next_gift".Split(' ')) {
			// inlay_screenshoot is skipped here because the filled offers.inlayScreenshot is
			// renamed and moved under the button below.
			if (n != "inlay_screenshoot") Child(multi, n);
		}
		offers.inlayScreenshot.name = "inlay_screenshoot";
		offers.inlayScreenshot.transform.SetParent(multi, false);
		Child<RawImage>(offers.inlayScreenshot.transform, "RawImage_f");
		Child<Text>(offers.inlayScreenshot.transform, "highest_score_f");
		gift.nextGiftTimeGOver.transform.SetParent(multi.Find("text_next_gift"), false);
		Transform revive = offers.btnRevive.transform;
		Child<Image>(Child(revive, "bg_love").transform, "option_video");
		// bg_love was created on the line above, so Find can reach it here.
		Child<Image>(revive.Find("bg_love"), "option_coin");
		Child<Image>(revive, "img_fill");
		foreach (GameObject g in new[] { ui.bgShade, ui.bgHomeBottom }) {
			// Both backgrounds start fully transparent and switched off.
			g.AddComponent<CanvasGroup>().alpha = 0;
			g.SetActive(false);
		}

		// Hide runs before any Nest because its Find sees only root's direct children;
		// panelGameOver and EnergyBarMsg, for example, still sit there at this point.
		Hide(root, true, "panelAnyMsg panelExitMenu panelGameOver panelTop panelBottom btnPause btnPlay gameNamePanel btnHome_gift btnHome_Settings btnHome_CharacterSelection btnHome_LeaderBoard panelDiffOffer panelSocialLike panelChallengeMain");
		Hide(root, false, "panelCharacterSelection panelGiftHourly panelGiftDaily panelGiftList splash_white EnergyBarMsg panelMultiScoreGOver");
		// Each group is moved while its members are still direct children of root, since Find with
		// a plain name looks no deeper.
		Nest(root, "panelPauseMenu", "btnPauseToPlay btnPauseToHome btnPauseMoreGames");
		Nest(root, "panelGameOver", "btnGOverReplay btnGOverReplayHiden btnGOverToHome btnGOverCrtrSelection");
		Nest(root, "panelEnergyBar", "fillEnergyBar EnergyBarMsg");
		Nest(root, "panelAnyMsg", "textInfoTitle textInfoMsg btnAnyOK btnAnyClose");
		Nest(root, "panelExitMenu", "btnQuitGame btnStay");
		Nest(root, "panelScrollRect", "btnFacebook btnTwitter btnBgMusic btnSFX btnMoreGames btnSettingsExit btnHiddenDebug");
		// panelScrollRect takes in its buttons on the line above before it moves itself. The same
		// applies to btnContainerPanel and text_MultiTask before their holders go into
		// panelCharacterSelection.
		Nest(root, "panelSettingsMenu", "panelScrollRect");
		Nest(root, "btnContainerScrollP", "btnContainerPanel");
		Nest(root, "btnPlayMultiTask", "text_MultiTask");
		Nest(root, "panelCharacterSelection", "btnContainerScrollP btnPlayMultiTask text_crtrWeight text_crtrRotationSpeed crtrAvaterImage crtrAvaterMesh");
		Nest(root, "panelSocialLike", "textSocialMsg btnSocialLIkeGo btnSocialClose crtrSocialAvaterImage crtrSocialAvaterMesh");
		Nest(root, "btnHome_gift", "nextGiftTimeHome");
		Nest(root, "panelGiftHourly", "textHourlyGift btnGiftGetHourly hourlyChestBox coinBlastParticle");
		Nest(root, "panelGiftDaily", "textDailyGift btnGiftGetDaily");
		Nest(root, "panelGiftList", "panelBtnHolder btnCollectGift");
		Nest(root, "panelDiffOffer", "offerTitle btnMultiOffer");
		Nest(root, "panelReviveBy", "btnRevive");
		Nest(root, "panelChallengeMain", "textChallengeTitle textChallengeInfo");
		Nest(root, "panelCharecterWin", "crtrWinImage crtrWinMesh btnPlayWonCrtr");
		Nest(root, "panelShareCard", "shareCardImage shareCardScore");
		Nest(root, "panelScoreStuff", "textScore textBestScore");
		Nest(root, "panelMultiScoreGame", "textMultiScoreGame");
		Nest(root, "panelMultiScoreGOver", "textMultiScoreGOver");

		Child<EventSystem>(null, "EventSystem");
		Child(null, "FPSChecker").SetActive(false);
		Child(null, "PerfChecker").SetActive(false);
		Child(null, "AdsChecker");
	}

	/// <summary>
	/// A platform: its body's top at y 0, the launcher (Shooter) and the base look (Stamp) in mesh
	/// variants, the number and the trigger that counts a landing.
	/// </summary>
	static GameObject Platform() {
		GameObject p = Driver.Prefab("Platform");
		p.AddComponent<FineTween>();
		// A BoxCollider's default size is one unit, so centring it at y -0.5 puts the body's top
		// at y 0.
		p.AddComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
		// The number sits 0.1 in front of the body's near face at z -0.5.
		Child<TextMesh>(p.transform, "textNum").transform.localPosition = new Vector3(0, -0.5f, -0.6f);
		BoxCollider check = Child<BoxCollider>(p.transform, "Success_Checker");
		check.isTrigger = true;
		// Scaled to half height and centred at 0.25, the trigger spans y 0 to 0.5, just above the
		// body's top.
		check.transform.localPosition = new Vector3(0, 0.25f, 0);
		check.transform.localScale = new Vector3(1, 0.5f, 1);
		Transform shooter = Child(p.transform, "Shooter").transform, stamp = Child(p.transform, "Stamp").transform;
		for (int i = 0; i < 2; i++) {
			Child<MeshRenderer>(shooter, "mesh_shooter_T" + i);
			Child<MeshRenderer>(stamp, "mesh_stamp_T" + i);
		}
		return p;
	}

	public static void GamePlay3() {
		var spawn = Child<SpawnObjectL3>(null, "SpawnObjectL3");
		var cam = spawn.gameObject.AddComponent<ManagerGameCam>();
		// One material per type B top colour, so the counts match. This is set before Fill, which
		// then keeps it.
		spawn.shooterMaterials = Array.ConvertAll(DataConstants.bgTopColors_B, c => new Material("shooter " + c));
		Fill(spawn);
		Fill(cam);
		cam.gameCamera.tag = "MainCamera";
		cam.gameCamera.orthographic = true;
		cam.gameCamera.transform.position = new Vector3(2, 3, -10);
		// Each backdrop renders under the game camera with black top and bottom colours, a white
		// colour and power 0.
		foreach (string n in new[] { "Background", "Foreground", "GlowFog_1", "GlowFog_2" }) {
			var m = new Material(n);
			m.SetColor("_TopColor", Color.black);
			m.SetColor("_BottomColor", Color.black);
			m.SetColor("_Color", Color.white);
			m.SetFloat("_Power", 0);
			Child<MeshRenderer>(cam.gameCamera.transform, n).sharedMaterial = m;
		}
		// tag_coin with a trigger collider is what ManagerPlayerJump.OnTriggerEnter picks up. The
		// coin object itself starts switched off.
		spawn.CoinOnGame.tag = "tag_coin";
		spawn.CoinOnGame.AddComponent<SphereCollider>().isTrigger = true;
		spawn.CoinOnGame.AddComponent<SpriteRenderer>().sprite = new Sprite("coin");
		spawn.CoinOnGame.SetActive(false);
		Child<UISceneLoader>(null, "UISceneLoader");
		// The player is built last, since it needs both the spawner and the camera manager.
		Player(spawn, cam);
	}
}
