// The start: does the host's part for the scripts. It builds each scene's objects as the scene would hold
// them (art is a blank placeholder), opens the splash scene, runs frames and passes the player's input on,
// one command a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Play {

	/// <summary>
	/// Reads one command a line from standard input until the input ends or a script sets
	/// Application.quit. Start must run first so the scene builders are registered and the splash
	/// scene is open.
	/// </summary>
	public static void Main() {
		Start();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) {
			Do(line);
		}
	}

	public static void Start() {
		// The invariant culture makes double.Parse and float.Parse read a dot as the decimal mark,
		// so "wait 2.5" means 2.5 seconds on any machine. It also keeps Show printing coordinates
		// with a dot.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Each name maps to a builder that Engine.Open runs after clearing the previous scene's
		// objects; SceneManager.LoadScene names are looked up here.
		Engine.scenes["_splash"] = SplashScene;
		Engine.scenes["_menu"] = MenuScene;
		Engine.scenes["_newGame"] = NewGameScene;
		Engine.scenes["game"] = GameScene;
		Engine.scenes["_scores"] = ScoresScene;
		Engine.scenes["_store"] = StoreScene;
		Engine.scenes["_credits"] = CreditsScene;
		Engine.Open("_splash");
	}

	/// <summary>wait S, tilt X, back, click NAME, type TEXT or show.</summary>
	public static void Do(string line) {
		// Splitting into at most two parts keeps everything after the first space as the argument,
		// so "type Ann Lee" types "Ann Lee". A one-word line gets an empty argument, and an
		// unknown command falls through the switch and does nothing.
		string[] words = line.Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
			case "wait":
				// A frame lasts 0.02 s, so seconds become frames at 50 a second: "wait 2.5" runs
				// 125 frames. The count ignores Time.timeScale, so at a scale of 0.25 those 125
				// frames advance the game only 0.625 s. The loop stops early once a script quits.
				for (int i = (int)Math.Round(double.Parse(arg) * 50); i > 0 && !Application.quit; i--) {
					Engine.Frame();
				}
				break;
			case "tilt":
				// Only the x tilt is set, and it stays until the next tilt command, so the
				// character keeps moving through later waits.
				Input.acceleration = new Vector3(float.Parse(arg), 0, 0);
				break;
			case "back":
				// The key counts as down for this one frame only, because Engine.Frame clears
				// Input.pressed at its end.
				Input.pressed = KeyCode.Escape;
				Engine.Frame();
				break;
			case "click":
				// Only an active button is found, so clicking a hidden one does nothing. The frame
				// that follows lets a scene change asked for by the click take effect, because the
				// next scene opens at the end of a frame.
				Find<Button>(arg)?.onClick();
				Engine.Frame();
				break;
			case "type":
				// Typing runs no frame; the text stays in the first active input field until a
				// later click reads it.
				Find<InputField>()?.text = arg;
				break;
			case "show":
				Show();
				break;
		}
	}

	// The open scene's first active one, of that name if one is given.
	static T Find<T>(string name = null) where T : Component =>
		Engine.objects.Where(g => g.activeInHierarchy && (name == null || g.name == name)).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

	static void Show() {
		// Prints the scene name, then one indented line for each active object in creation order.
		// A Text is checked first, so a button prints its text; an Image prints its bracketed
		// name, and a Renderer prints its name and position. Objects with none of these are
		// skipped.
		Console.WriteLine(Engine.scene);
		foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy)) {
			if (g.GetComponent<Text>() is Text text) {
				Console.WriteLine("  " + text.text);
			} else if (g.GetComponent<Image>() != null) {
				Console.WriteLine("  [" + g.name + "]");
			} else if (g.GetComponent<Renderer>() != null) {
				Console.WriteLine($"  [{g.name}] at {g.transform.position.x:0.##}, {g.transform.position.y:0.##}");
			}
		}
	}

	static Text Label(string text, GameObject parent = null) {
		// The object is named after its first text, so click and Find still match that name if a
		// script later changes the text. Passing a parent hides the label whenever that parent is
		// inactive.
		Text label = new GameObject(text, "Untagged", parent, true).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static void Button(string name, Action click, GameObject parent = null) {
		// The button sits on the label's own object, so "click NAME" matches the label's name. The
		// action is assigned, not added, and replaces any earlier one.
		Label(name, parent).gameObject.AddComponent<Button>().onClick = click;
	}

	static GameObject Picture(string name, float x = 0) {
		GameObject picture = new GameObject(name, "Untagged", null, true);
		picture.AddComponent<Image>();
		picture.transform.position = new Vector3(x, 0, 0);
		return picture;
	}

	static GameObject Panel(string text) {
		GameObject panel = Label(text).gameObject;
		// Panels start hidden. Buttons and fields made with the panel as parent stay out of reach
		// of click and type until a script shows the panel, because activeInHierarchy checks each
		// parent.
		panel.SetActive(false);
		return panel;
	}

	static void SplashScene() {
		AnimationSplashScreen splash = new GameObject("Canvas", "Untagged", null, true).AddComponent<AnimationSplashScreen>();
		// The logo starts at x = Screen.width, which is 480 in the stubs.
		splash.logo = Picture("Logo", Screen.width).GetComponent<Image>();
		splash.website = Label("website");
	}

	static void MenuScene() {
		GameObject menu = new GameObject("Menu");
		menu.AddComponent<MenuManager>();
		UserInterfaceMenu ui = menu.AddComponent<UserInterfaceMenu>();
		Button("play", ui.scegliLivello);
		Button("scores", menu.AddComponent<ButtonScore>().openScore);
		Button("store", ui.openStore);
		Button("credits", ui.openCredits);
	}

	static void NewGameScene() {
		GameObject newGame = new GameObject("NewGame");
		newGame.AddComponent<NewGame>();
		UserInterfaceMenu ui = newGame.AddComponent<UserInterfaceMenu>();
		// Each button passes its own index: 0 for easy, 1 for medium and 2 for hard.
		Button("easy", () => ui.inizia(0));
		Button("medium", () => ui.inizia(1));
		Button("hard", () => ui.inizia(2));
	}

	static void ScoresScene() {
		ScoreView view = new GameObject("Scores").AddComponent<ScoreView>();
		view.facileText = Label("easy");
		view.medioText = Label("medium");
		view.difficileText = Label("hard");
	}

	static void StoreScene() {
		GameObject go = new GameObject("Store");
		UserInterfaceMenu ui = go.AddComponent<UserInterfaceMenu>();
		Store store = go.AddComponent<Store>();
		store.coinText = Label("coin");
		store.bogiesText = new Text[3];
		for (int i = 0; i < 3; i++) {
			// Each pass gets a fresh copy so each lambda keeps its own index. Capturing i itself
			// would give every button the value 3 once the loop ends.
			int bogie = i;
			Button("bogie" + i, () => ui.acquistaUsa(bogie));
			// Each state label is made right after its button, so bogiesText[i] belongs to button
			// "bogie" + i.
			store.bogiesText[i] = Label("state");
		}
	}

	static void CreditsScene() {
		new GameObject("Credits").AddComponent<PunteggiView>();
		Label("Credits");
	}

	static void GameScene() {
		GameObject control = new GameObject("GameController", "GameController");
		GameManager manager = control.AddComponent<GameManager>();
		UserInterfaceMenu ui = control.AddComponent<UserInterfaceMenu>();
		manager.scoreText = Label("Points: 0");
		manager.livesImage = new[] { Picture("Life1"), Picture("Life2"), Picture("Life3") };
		manager.gameOver = Panel("Game over");
		manager.messageX2 = Panel("x2");
		manager.esci = Panel("Quit?");
		// The yes and no buttons are children of the hidden quit panel, so they can be clicked
		// only while that panel is shown.
		Button("yes", ui.chiudiSi, manager.esci);
		Button("no", ui.chiudiNo, manager.esci);
		manager.newRecord = Panel("New record! Your name:");
		// The name field and its ok button live in the new-record panel; the button hands that
		// field to setNewRecord.
		InputField field = new GameObject("name", "Untagged", manager.newRecord, true).AddComponent<InputField>();
		Button("ok", () => ui.setNewRecord(field), manager.newRecord);
		manager.resetDelay = 1;
		manager.startWait = 1;

		manager.bogies = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Each character prefab has a 1 by 1 box tagged Player and gravityScale 0, so the
			// physics step never pulls it down.
			GameObject bogie = Falling("Bogie" + i, "Player", 1, 0);
			bogie.transform.position = new Vector3(0, -2, 0);
			PlayerController controller = bogie.AddComponent<PlayerController>();
			controller.mySpeed = 5;
			controller.xMin = -2.8f;
			controller.xMax = 2.8f;
			// The shield is an inactive child with a 2 by 2 box, twice the character's size. Its
			// position is stored relative to its parent, so it follows the character.
			GameObject shield = new GameObject("Shield", "Shield", bogie) { active = false };
			shield.AddComponent<Renderer>();
			shield.AddComponent<Collider2D>().size = new Vector2(2, 2);
			manager.bogies[i] = bogie;
		}

		GameObject collect = Effect("Collect");
		GameObject bomb = Falling("Bomb", "Bomb");
		bomb.AddComponent<DestroyBombByContact>().playerExplosion = Effect("Explosion");
		// The tests index this order: 0 is the bomb, 1 the apple worth 1, and 2 the banana worth
		// 2. Both fruits share one collect-effect prefab.
		manager.collectables = new[] { bomb, Fruit("Apple", 1, collect), Fruit("Banana", 2, collect) };
		// Each bonus prefab is named and tagged after its entry and shares the collect effect. The
		// tests rely on this order, from Shield at 0 to Coin at 6.
		manager.bonus = new[] { "Shield", "Cloud", "Star", "Turbo", "BombMalus", "Clessidra", "Coin" }.Select(tag => {
			GameObject bonus = Falling(tag, tag);
			bonus.AddComponent<BonusMalus>().playerCollect = collect;
			return bonus;
		}).ToArray();

		GameObject ground = new GameObject("Ground");
		ground.transform.position = new Vector3(0, -4, 0);
		// The ground has a 20 by 1 box at y = -4 but no body, so it never moves.
		ground.AddComponent<Collider2D>().size = new Vector2(20, 1);
	}

	// A prefab with a body and a box of the given size.
	static GameObject Falling(string name, string tag, float size = 0.5f, float gravityScale = 1) {
		GameObject item = new GameObject(name, tag) { prefab = true };
		item.AddComponent<Renderer>();
		item.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
		item.AddComponent<Collider2D>().size = new Vector2(size, size);
		return item;
	}

	static GameObject Fruit(string name, int scoreValue, GameObject collect) {
		GameObject fruit = Falling(name, "Fruit");
		DestroyFruitByContact contact = fruit.AddComponent<DestroyFruitByContact>();
		contact.scoreValue = scoreValue;
		contact.playerCollect = collect;
		return fruit;
	}

	static GameObject Effect(string name) {
		// Effects have no box, so the physics step never reports them touching anything.
		GameObject effect = new GameObject(name) { prefab = true };
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<Renderer>();
		effect.AddComponent<ParticleSortLayerScript>();
		effect.AddComponent<DestroyByTime>();
		return effect;
	}
}
