// The scenes and the SoundFX prefab, as the Unity editor would hold them, built in code with just the
// objects, names and fields that the scripts look up. There is no art: objects are blank.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZendaTra;

/// <summary>
/// Each scene is a method that builds its objects afresh whenever SceneManager.LoadScene runs it,
/// so state left in one load never reaches the next; the names given here are the ones the scripts
/// and the host's click, tap and show commands use.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The ground and gap boxes go on this layer and the player's _whatIsGround mask is built from
	/// it (1 &lt;&lt; 8 = 256), so the layer and the mask must change together.
	/// </summary>
	const int groundLayer = 8;
	/// <summary>
	/// The order sets the level numbers: Register makes Level1 to Level5 from its length of 5, Home
	/// makes one toggle and one background for each with only the first turned on, and
	/// LevelUnlocked makes level2 to level5.
	/// </summary>
	static readonly string[] levelNames = { "elmorro", "guavate", "lascuevas", "laguancha", "elyunque" };
	/// <summary>
	/// Child names under CoinCount in a level and under the coins object in LevelUnlocked; each
	/// starts inactive.
	/// </summary>
	static readonly string[] coinNames = { "PASTELES", "SORULLITOS", "EMPANADILLAS" };

	/// <summary>
	/// Must run before the first LoadScene, since a scene that was never registered loads as an
	/// empty scene.
	/// </summary>
	public static void Register() {
		SceneManager.scenes["Home"] = home;
		SceneManager.scenes["Loading"] = () => text("loading", null, "loading...");
		// Every level number gets the same builder, so all five levels share one layout.
		for (int n = 1; n <= levelNames.Length; n++) {
			SceneManager.scenes["Level" + n] = levelLayout;
		}
		SceneManager.scenes["LevelUnlocked"] = levelUnlocked;
		SceneManager.scenes["RemoveAds"] = removeAds;

		GameObject soundFX = new GameObject("SoundFX");
		soundFX.AddComponent<AudioSource>();
		// One clip per enum name, taken in enum order, so that SoundFX.playOnce can index _clips
		// by (int)sound; adding a sound to the enum adds its clip here.
		soundFX.AddComponent<SoundFX>()._clips = Enum.GetNames(typeof(SoundFX.Sounds)).Select(n => new AudioClip { name = n }).ToArray();
		// Register takes the prefab out of the scene list, so a scene load does not destroy it and
		// Find does not reach it.
		Resources.Register("SoundFX", soundFX);
	}

	/// <summary>
	/// The parent is set before the position, so x and y end up as local coordinates; an object
	/// made inactive still exists and FindChild reaches it, but GameObject.Find does not.
	/// </summary>
	static GameObject make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static Text text(string name, Transform parent, string value, bool active = true) {
		Text text = make(name, parent, 0, 0, active).AddComponent<Text>();
		text.text = value;
		return text;
	}

	/// <summary>
	/// The Action is what the host's click command runs.
	/// </summary>
	static Button button(string name, Transform parent, Action onClick) {
		Button button = make(name, parent).AddComponent<Button>();
		button.onClick = onClick;
		return button;
	}

	static Toggle toggle(string name, Transform parent, Action onClick) {
		Toggle toggle = make(name, parent).AddComponent<Toggle>();
		toggle.onClick = onClick;
		return toggle;
	}

	/// <summary>
	/// The layer defaults to 0, so only the boxes passed groundLayer belong to the ground mask.
	/// </summary>
	static Collider2D box(string name, Transform parent, float x, float y, float width, float height, bool trigger = false, int layer = 0) {
		GameObject go = make(name, parent, x, y);
		go.layer = layer;
		Collider2D box = go.AddComponent<Collider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static void music(string clip) {
		GameObject go = make("BackgroundMusic");
		// AddComponent sends Awake at once, so the AudioSource and its clip are in place before
		// BackgroundMusic's Awake runs.
		go.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
		go.AddComponent<BackgroundMusic>();
	}

	static void home() {
		music("home music");
		// Home is added before its fields are filled, so its Awake sees them empty; they are all
		// set by the time the host's first Loop.Frame runs Start.
		Home home = make("Home").AddComponent<Home>();
		GameObject canvas = make("canvas");
		canvas.AddComponent<RectTransform>().rect = new Rect(0, 0, Screen.width, Screen.height);
		home._carousel = make("carousel", canvas.transform);
		home._carousel.AddComponent<RectTransform>().rect = new Rect(0, 0, 1200, 600);
		home._carousel.AddComponent<Scaler>();
		home._levelToggleGroup = make("levels", home._carousel.transform).AddComponent<ToggleGroup>();
		Transform content = make("content", home._levelToggleGroup.transform).transform;
		Transform backgrounds = make("backgrounds").transform;
		home._backgrounds = new List<GameObject>();
		foreach (string name in levelNames) {
			// Declared first as null so that the click handler can refer to the toggle it is being
			// built into.
			Toggle level = null;
			// A click turns this toggle on before the handlers run, so they see it as the selected
			// level.
			level = toggle(name, content, () => {
				level.isOn = true;
				home.toggleButtonSelected();
				home.levelToggleChanged(true);
			});
			level.group = home._levelToggleGroup;
			level.isOn = name == levelNames[0];
			// The lock and the message start hidden, one pair under each level toggle.
			make("lock", level.transform, 0, 0, false);
			text("message", level.transform, "locked: clear the level before it first", false);
			home._backgrounds.Add(make(name, backgrounds, 0, 0, name == levelNames[0]));
		}
		button("play", canvas.transform, home.playButtonClick);
		// The toggle is flipped before musicButtonClick runs, so the handler reads the new state.
		home._musicButton = toggle("music", canvas.transform, () => {
			home._musicButton.isOn = !home._musicButton.isOn;
			home.musicButtonClick();
		});
		button("facebook", canvas.transform, home.facebookButtonClick);
		button("twitter", canvas.transform, home.twitterButtonClick);
		button("rating", canvas.transform, home.ratingButtonClick);
		button("leaderboard", canvas.transform, home.showLeaderboard);
		button("ads", canvas.transform, home.adsButtonClick);
		home._resetButton = button("reset", canvas.transform, home.resetGame);
		home._unlockButton = button("unlock", canvas.transform, home.unlockGame);
	}

	// One layout for every level: a start section and a section that loops, with a hole under a
	// GapBlock, coins and a start trigger; the camera follows the player and carries the jump button.
	static void levelLayout() {
		music("level music");
		GameObject camera = make("camera");
		// At z -10 the camera stands in front of the play plane at z 0.
		camera.transform.position = new Vector3(0, 1.96f, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		tk2dCamera tk2d = camera.AddComponent<tk2dCamera>();
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		// A trigger child of the camera at local (5, -3.5), so it moves along with the view.
		box("jumpButton", camera.transform, 5, -3.5f, 2, 2, true);

		// With the collider 1 high, the player's feet sit at y 0, the top of a ground box centred
		// at -0.5 and 1 high.
		GameObject player = make("player", null, 0, 0.5f);
		player.tag = "Player";
		player.AddComponent<Animator>();
		Rigidbody2D body = player.AddComponent<Rigidbody2D>();
		body.mass = 1.5f;
		body.gravityScale = 2;
		player.AddComponent<Collider2D>().size = new Vector2(0.5f, 1);
		PlayerController controller = player.AddComponent<PlayerController>();
		// Both check points sit at the feet (local y -0.5), the second 0.2 ahead of the first.
		controller._groundCheck = make("groundCheck", player.transform, 0, -0.5f).transform;
		controller._groundCheck2 = make("groundCheck2", player.transform, 0.2f, -0.5f).transform;
		controller._whatIsGround = 1 << groundLayer;
		follow.target = player;

		GameObject startSection = make("startSection");
		// Spans x -10 to 20, under the player's start at 0.
		box("ground", startSection.transform, 5, -0.5f, 30, 1, false, groundLayer);
		box("startTrigger", startSection.transform, 1, 2, 0.5f, 6, true);
		// In world terms, the first ground box spans 6 to 40, the gap block 40 to 41.5 and the
		// last ground box 41.5 to 84, so the three boxes join with no space between them.
		GameObject loopSection = make("loopSection", null, 20, 0);
		box("ground", loopSection.transform, 3, -0.5f, 34, 1, false, groundLayer);
		box("gap", loopSection.transform, 20.75f, -0.5f, 1.5f, 1, false, groundLayer).gameObject.AddComponent<GapBlock>();
		box("ground", loopSection.transform, 42.75f, -0.5f, 42.5f, 1, false, groundLayer);
		for (int i = 1; i <= 3; i++) {
			// Local x -8, -6 and -4, so the coins stand at world x 12, 14 and 16, half a unit up.
			GameObject coin = box("coin" + i, loopSection.transform, -10 + 2 * i, 0.5f, 0.5f, 0.5f, true).gameObject;
			coin.AddComponent<Coin>();
			make("coin", coin.transform);
			text("points", coin.transform, "+1", false);
		}

		CoinCount coinCount = make("CoinCount").AddComponent<CoinCount>();
		coinCount._text = coinCount.gameObject.AddComponent<Text>();
		foreach (string name in coinNames) {
			make(name, coinCount.transform, 0, 0, false);
		}

		GameObject touchControls = make("touchControls");
		PlayerTouchControlManager touch = touchControls.AddComponent<PlayerTouchControlManager>();
		// Screen rectangles 100 pixels square, 10 up from the bottom edge, starting at x 10, 120,
		// 600 and 700.
		touch.guiLeft = touchButton("touchLeft", touchControls.transform, 10);
		touch.guiRight = touchButton("touchRight", touchControls.transform, 120);
		touch.guiJump = touchButton("touchJump", touchControls.transform, 600);
		touch.guiPause = touchButton("touchPause", touchControls.transform, 700);

		GameObject levelObject = make("Level");
		// Like Home, Level is added before its fields are filled, so its Awake sees them empty.
		Level level = levelObject.AddComponent<Level>();
		levelObject.AddComponent<ShareHelper>();
		level._startSection = startSection;
		level._loopSection = loopSection;
		level._camera = tk2d;
		level._scoreText = text("hudScore", null, "0");
		// Flipped before pause runs, so the handler reads the new state.
		level._pauseToggle = toggle("pause", null, () => {
			level._pauseToggle.isOn = !level._pauseToggle.isOn;
			level.pause();
		});
		level._instructions = text("instructions", null, "tap the jump button to run").gameObject;
		// Starts hidden, with the continue button inside it.
		level._continue = make("continueOffer", null, 0, 0, false);
		level._continueButton = button("continue", level._continue.transform, level.continueButtonClicked);
		level._levelEnd = make("levelEnd", null, 0, 0, false);
		text("score", level._levelEnd.transform, string.Empty);
		text("best", level._levelEnd.transform, string.Empty);
		make("shine", level._levelEnd.transform, 0, 0, false);
		// Six hidden medal objects in this order, with "none" at index 0.
		level._medals = new[] { "none", "bronce", "plata", "oro", "platino", "diamante" }.Select(m => make(m, level._levelEnd.transform, 0, 0, false)).ToList();
		button("replay", level._levelEnd.transform, level.replayButtonClick);
		button("exit", level._levelEnd.transform, level.exitLevel);
		button("share", level._levelEnd.transform, level.shareButtonClick);
	}

	static GUITexture touchButton(string name, Transform parent, float x) {
		GUITexture texture = make(name, parent).AddComponent<GUITexture>();
		texture.pixelInset = new Rect(x, 10, 100, 100);
		return texture;
	}

	static void levelUnlocked() {
		LevelUnlocked unlocked = make("LevelUnlocked").AddComponent<LevelUnlocked>();
		unlocked._levels = make("levels");
		// Four hidden objects named level2 to level5.
		for (int n = 2; n <= levelNames.Length; n++) {
			make("level" + n, unlocked._levels.transform, 0, 0, false);
		}
		unlocked._coins = make("coins");
		foreach (string name in coinNames) {
			make(name, unlocked._coins.transform, 0, 0, false);
		}
		button("play", null, unlocked.playButtonClick);
	}

	static void removeAds() {
		GameObject go = make("RemoveAds");
		RemoveAds removeAds = go.AddComponent<RemoveAds>();
		Purchaser purchaser = go.AddComponent<Purchaser>();
		// Buy and restore call the Purchaser on this same object.
		button("buy", null, purchaser.BuyNonConsumable);
		removeAds._restoreButton = button("restore", null, purchaser.RestorePurchases).gameObject;
		button("menu", null, removeAds.menuButtonClick);
	}
}
