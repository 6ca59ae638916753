/*
 * Drives the whole program through Play.Do as the console would, then checks the scenes opened,
 * the lines printed, the scripts' fields and PlayerPrefs. xUnit makes a new JobTests for each
 * test. Its constructor captures console output, resets the time scale, tilt and quit flag, and
 * opens the splash scene again. PlayerPrefs is not reset, so tests that read it set the keys they
 * need first. Most game tests go through Game, drop prefabs onto the player with Drop, then wait
 * whole frames.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job run through the start, as a player would: its commands, its scenes and the scripts.</summary>
public class JobTests {
	StringWriter output = new StringWriter();

	public JobTests() {
		// Output is captured so Run can return what the host and the scripts printed.
		System.Console.SetOut(output);
		Time.timeScale = 1;
		Input.acceleration = new Vector3();
		Application.quit = false;
		// Start opens the splash scene again, which clears the objects and routines a previous
		// test left behind.
		Play.Start();
	}

	string Run(params string[] lines) {
		// Clearing the buffer first means only this batch's lines are returned.
		output.GetStringBuilder().Clear();
		foreach (string line in lines) {
			Play.Do(line);
		}
		return output.ToString();
	}

	/// <summary>
	/// Keeps the names from the "scene: " lines that Engine.Open prints, in order; 7 is that
	/// prefix's length.
	/// </summary>
	static string[] Scenes(string text) => text.Split('\n').Where(l => l.StartsWith("scene: ")).Select(l => l.Substring(7)).ToArray();

	/// <summary>
	/// This is null while no active object has the Player tag, as just after a bomb hits.
	/// </summary>
	static GameObject Player => GameObject.FindGameObjectWithTag("Player");

	static bool Shown(string name) => Engine.objects.Any(g => g.activeInHierarchy && g.name == name);

	// From the menu to the game, without the random waves.
	GameManager Game() {
		Run("wait 2.5", "click play", "click easy");
		// Set after the difficulty click, because choosing a difficulty sets hazardCount, to 30
		// for hard.
		GameManager.hazardCount = 0;
		return GameManager.instance;
	}

	static void Drop(GameObject prefab) {
		// Starting one unit up, a 0.5 box meets the player's 1 box once the gap is under 0.75,
		// after about 0.23 s of falling; this is why tests wait 0.3 s. It needs an active player.
		Object.Instantiate(prefab, Player.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
	}

	void LoseAllLives(GameManager manager) {
		for (int i = 0; i < 3; i++) {
			// Three bombs, one per life. Each 1.3 s wait covers the fall and the player's return,
			// which the bomb test sees within 1.3 s.
			Drop(manager.collectables[0]);
			Run("wait 1.3");
		}
	}

	// The tags of the fruit and bombs seen falling over that many seconds.
	string[] Falling(float seconds) {
		HashSet<string> seen = new HashSet<string>();
		// Each pass runs one frame, so Falling(1) samples about 50 frames.
		for (float t = 0; t < seconds; t += 0.02f) {
			Run("wait 0.02");
			seen.UnionWith(Engine.objects.Where(g => g.activeInHierarchy && (g.tag == "Fruit" || g.tag == "Bomb")).Select(g => g.tag));
		}
		return seen.ToArray();
	}

	[Fact]
	public void SplashSlidesThenOpensMenu() {
		// The menu opens between 2 s and 2.5 s into the splash.
		Assert.Empty(Scenes(Run("wait 2")));
		Assert.Equal(new[] { "_menu" }, Scenes(Run("wait 0.5")));
	}

	[Fact]
	public void MenuButtonsOpenTheirScreensBackReturnsAndQuits() {
		// Each back from a screen returns to the menu; a back on the menu itself quits.
		string text = Run("wait 2.5", "click scores", "back", "click play", "back", "click credits", "back", "click store", "back");
		Assert.Equal(new[] { "_menu", "_scores", "_menu", "_newGame", "_menu", "_credits", "_menu", "_store", "_menu" }, Scenes(text));
		Assert.False(Application.quit);
		Run("back");
		Assert.True(Application.quit);
	}

	[Fact]
	public void NewGameShowsAnAdAndSetsTheDifficulty() {
		Assert.Contains("ad: shown", Run("wait 2.5", "click play"));
		Assert.Equal(new[] { "game" }, Scenes(Run("click hard")));
		Assert.Equal((50, 30, 0.8f, 0.2f), (GameManager.percentBomb, GameManager.hazardCount, GameManager.spawnWait, GameManager.waveWait));
	}

	[Fact]
	public void ScoresShowNameAndScore() {
		// The easy record is stored under Facile and its name under FacileNome. A difficulty with
		// no record shows an empty name and 0.
		PlayerPrefs.SetInt("Facile", 120);
		PlayerPrefs.SetString("FacileNome", "Ann");
		string text = Run("wait 2.5", "click scores", "show");
		Assert.Contains("  Ann: 120\n", text);
		Assert.Contains("  : 0\n", text);
	}

	[Fact]
	public void StoreBuysWhatTheCoinsCoverAndSelectsWhatIsOwned() {
		// 60 coins buy bogie2 and bogie1 with 10 left, and buying leaves bogie 0 in use. A later
		// click on an owned bogie selects it.
		PlayerPrefs.SetInt("Coin", 60);
		PlayerPrefs.SetInt("Bogie1", 0);
		PlayerPrefs.SetInt("Bogie2", 0);
		PlayerPrefs.SetInt("MyBogie", 0);
		Run("wait 2.5", "click store", "click bogie2", "click bogie1");
		Assert.Equal("Coin: 10", Store.mystore.coinText.text);
		Assert.Equal(new[] { "In use", "Purchased", "Buy" }, Store.mystore.bogiesText.Select(t => t.text));
		Run("click bogie1");
		Assert.Equal(new[] { "Purchased", "In use", "Buy" }, Store.mystore.bogiesText.Select(t => t.text));
		Assert.Equal(1, PlayerPrefs.GetInt("MyBogie"));
	}

	[Fact]
	public void GameStartsWithTheChosenCharacterAndWavesFall() {
		PlayerPrefs.SetInt("MyBogie", 1);
		System.Func<int> falling = () => Engine.objects.Count(g => g.activeInHierarchy && (g.tag == "Fruit" || g.tag == "Bomb"));
		// On medium, nothing has fallen at 0.9 s, one item has by 1.05 s and two by 1.85 s.
		Run("wait 2.5", "click play", "click medium", "wait 0.9");
		Assert.Equal("Bogie1", Player.name);
		Assert.Equal(0, falling());
		Run("wait 0.15");
		Assert.Equal(1, falling());
		Run("wait 0.8");
		Assert.Equal(2, falling());
	}

	[Fact]
	public void TiltMovesTheCharacterWithinItsLimits() {
		Game();
		Run("tilt 1", "wait 2");
		// xMax is 2.8 in Play.GameScene; the range runs from that limit to 0.1 past it.
		Assert.InRange(Player.transform.position.x, 2.8f, 2.9f);
		Run("tilt -1", "wait 2");
		Assert.InRange(Player.transform.position.x, -2.9f, -2.8f);
	}

	[Fact]
	public void CaughtFruitScoresAndShowsTheCollectEffect() {
		GameManager manager = Game();
		// Index 2 is the banana, worth 2 points; its collect effect is gone within 3 s.
		Drop(manager.collectables[2]);
		Run("wait 0.3");
		Assert.Equal("Points: 2", manager.scoreText.text);
		Assert.True(Shown("Collect"));
		Run("wait 3");
		Assert.False(Shown("Collect"));
	}

	[Fact]
	public void BombTakesALifeAndEndsThePowerUp() {
		GameManager manager = Game();
		// Bonus 2 is the Star, which shows the x2 message. The bomb then takes a life, hides the
		// third life image and ends the star, and the player is back within 1 s.
		Drop(manager.bonus[2]);
		Run("wait 0.3");
		Assert.True(manager.messageX2.active);
		Drop(manager.collectables[0]);
		Run("wait 0.3");
		Assert.Equal(2, manager.lives);
		Assert.False(manager.livesImage[2].active);
		Assert.False(manager.star || manager.messageX2.active);
		Assert.True(Shown("Explosion"));
		Assert.Null(Player);
		Run("wait 1");
		Assert.NotNull(Player);
	}

	[Fact]
	public void ShieldAndStarLastTenSeconds() {
		GameManager manager = Game();
		// While shielded, the bomb costs no life and the apple still scores 1, and the shield ends
		// within 10 s. The star then doubles the next apple to 2, making 3 in all, and bonusPoint
		// is back at 1 after 10 s.
		Drop(manager.bonus[0]);
		Run("wait 0.3");
		Assert.True(manager.isImmune && Shown("Shield"));
		Drop(manager.collectables[0]);
		Drop(manager.collectables[1]);
		Run("wait 10");
		Assert.Equal((3, 1), (manager.lives, manager.score));
		Assert.False(manager.isImmune || Shown("Shield"));
		Drop(manager.bonus[2]);
		Run("wait 0.3");
		Drop(manager.collectables[1]);
		Run("wait 0.3");
		Assert.Equal("Points: 3", manager.scoreText.text);
		Run("wait 10");
		Assert.False(Shown("x2"));
		Assert.Equal(1, manager.bonusPoint);
	}

	[Fact]
	public void BonusEvery30SecondsAndTheirEffects() {
		GameManager manager = Game();
		System.Func<GameObject, bool> bonusFalling = g => g.activeInHierarchy && g.GetComponent<BonusMalus>() != null;
		// Bonuses come every 30 s: none by 29.9 s, some by 30.1 s. Those are destroyed so only the
		// dropped ones act.
		Run("wait 29.9");
		Assert.False(Engine.objects.Any(bonusFalling));
		Run("wait 0.2");
		Assert.True(Engine.objects.Any(bonusFalling));
		foreach (GameObject bonus in Engine.objects.Where(bonusFalling).ToList()) {
			Object.Destroy(bonus);
		}
		// Turbo (3) doubles the speed from 5 to 10 and Clessidra (5) halves it to 2.5, each for 10
		// s. Coin (6) adds one coin.
		Drop(manager.bonus[3]);
		Run("wait 0.3");
		Assert.Equal(10, PlayerController.speed);
		Run("wait 10");
		Assert.Equal(5, PlayerController.speed);
		Drop(manager.bonus[5]);
		Run("wait 0.3");
		Assert.Equal(2.5f, PlayerController.speed);
		Run("wait 10");
		Assert.Equal(5, PlayerController.speed);
		int coins = PlayerPrefs.GetInt("Coin");
		Drop(manager.bonus[6]);
		Run("wait 0.3");
		Assert.Equal(coins + 1, PlayerPrefs.GetInt("Coin"));
	}

	[Fact]
	public void CloudDropsOnlyFruitAndBombMalusOnlyBombs() {
		GameManager manager = Game();
		// The Cloud, bonus 1, lets only fruit fall during the next second.
		Drop(manager.bonus[1]);
		Assert.Equal(new[] { "Fruit" }, Falling(1));
		Run("wait 4");
		Drop(manager.bonus[0]);
		Run("wait 0.3");
		Drop(manager.bonus[4]);
		Run("wait 0.3");
		GameManager.percentBomb = 0;
		// Setting hazardCount above zero again brings back the waves that Game turned off.
		GameManager.hazardCount = 15;
		Assert.Equal(new[] { "Bomb" }, Falling(3));
	}

	[Fact]
	public void BackPausesTheGame() {
		GameManager manager = Game();
		// Back pauses with timeScale 0 and shows the quit panel; no resumes, and back then yes
		// returns to the menu.
		Run("back");
		Assert.True(Time.timeScale == 0 && manager.esci.active);
		Run("click no");
		Assert.True(Time.timeScale == 1 && !manager.esci.active);
		Assert.Equal(new[] { "_menu" }, Scenes(Run("back", "click yes")));
	}

	[Fact]
	public void GameOverWithARecordStoresTheName() {
		// The banana's 2 points beat a stored easy record of 1.
		PlayerPrefs.SetInt("Facile", 1);
		GameManager manager = Game();
		Drop(manager.collectables[2]);
		Run("wait 0.3");
		LoseAllLives(manager);
		Assert.True(manager.newRecord.active && !manager.gameOver.active);
		// With the record panel shown, time runs at a quarter, so the 200 frames of "wait 4"
		// advance the game 1 s.
		Assert.Equal(0.25f, Time.timeScale);
		Run("wait 4");
		Assert.Null(Player);
		// Ok stores the typed name and opens the game again.
		Assert.Equal(new[] { "game" }, Scenes(Run("type Ann", "click ok")));
		Assert.Contains("  Ann: 2\n", Run("back", "click yes", "click scores", "show"));
	}

	[Fact]
	public void GameOverWithoutARecordStartsAgain() {
		// A score of 0 does not beat a record of 100, so the game-over panel shows and the game
		// restarts within 200 frames.
		PlayerPrefs.SetInt("Facile", 100);
		GameManager manager = Game();
		LoseAllLives(manager);
		Assert.True(manager.gameOver.active && !manager.newRecord.active);
		Assert.Equal(new[] { "game" }, Scenes(Run("wait 4")));
	}
}
