/*
 * Runs a play session: Awake spawns the chosen character, a coroutine drops fruit and bombs in
 * waves using static difficulty values set from the menu, and Update times the bonus states.
 * Pickups set the bonus flags, and bombs call LoseLife, which clears every bonus and respawns the
 * character. When lives run out, the game slows and newBestScore either shows the record panel or
 * restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	//score
	public static GameManager instance = null;
	public int lives = 3;
	public int score;
	public Text scoreText;
	public GameObject[] livesImage;
	public GameObject gameOver;
	public GameObject messageX2;
	public GameObject esci;
	public GameObject newRecord;
	
	private bool isGameOver;
	public float resetDelay = 1f;
	public GameObject[] bogies;
	private GameObject cloneBogie;
	public GameObject[] collectables;

	//hazar la difficoltà
	public static int hazardCount;
    public static float spawnWait;
    public float startWait;
	public static float waveWait;
	/// <summary>
	/// A roll from 0 to 99 below this picks collectables[0]; its value of 10, 30 or 50 also chooses
	/// the record key.
	/// </summary>
	public static int percentBomb;
	private int oldPercentBomb;

	//bonus
	public GameObject[] bonus;
	/// <summary>
	/// Seconds until a random bonus drops while no bonus is active; it resets to 30 after each
	/// drop.
	/// </summary>
	private float timer = 30;
	private float timerBonus = 10;
	public int bonusPoint = 1;
	public bool isImmune;
	public GameObject bogieShield;
	public bool shield;
	public bool cloud;
	public bool star;
	public bool turbo;
	public bool bombMalus;
	public bool clessidra;

	// Use this for initialization
	void Start () {
		StartCoroutine(CollectableWaves());
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Time.timeScale = 0;
			esci.SetActive(true);
		}
		
		// Only the first set flag in this chain advances, so one bonus runs at a time, and the
		// drop timer pauses while any flag is set.
		if (shield) {
			timerBonus -= Time.deltaTime;
			if (timerBonus < 0) {
				shield = false;
				isImmune = false;
				bogieShield.SetActive(false);
				resetTimerBonus();
			}
		} else if (cloud) {
			// The cloud drains 2.5 times faster, lasting 10 / 2.5 = 4 seconds, and spawns one
			// non-bomb collectable every frame.
			timerBonus -= Time.deltaTime * 2.5f;
			if (timerBonus > 0) {
				int index = Random.Range(1, collectables.Length);
				GameObject collectable = collectables[index];
				Vector3 spawnPosition = new Vector3(Random.Range(-3.2f, 3.2f), 2.68f, 0);
				Instantiate(collectable, spawnPosition, Quaternion.identity);
			} else {
				cloud = false;
				resetTimerBonus();
			}
		} else if (star) {
			messageX2.SetActive(true);
			timerBonus -= Time.deltaTime;
			if (timerBonus > 0) {
				bonusPoint = 2;
			} else {
				bonusPoint = 1;
				star = false;
				messageX2.SetActive(false);
				resetTimerBonus();
			}
		} else if (turbo) {
			timerBonus -= Time.deltaTime;
			if (timerBonus < 0) {
				PlayerController.decreaseSpeed();
				turbo = false;
				resetTimerBonus();
			}
		} else if (bombMalus) {
			timerBonus -= Time.deltaTime;
			if (timerBonus < 0) {
				bombMalus = false;
				resetTimerBonus();
			}
		} else if (clessidra) {
			timerBonus -= Time.deltaTime;
			if (timerBonus < 0) {
				PlayerController.increaseSpeed();
				clessidra = false;
				resetTimerBonus();
			}
		} else {
			timer -= Time.deltaTime;
			if (timer < 0) {
				Vector3 spawnPosition = new Vector3(Random.Range(-3.2f, 3.2f), 2.68f, 0);
				Instantiate(bonus[Random.Range(0, bonus.Length)], spawnPosition, Quaternion.identity);
				timer = 30;
			}
		}
	}

	void Awake() {
		if(instance == null) {
			//se è null qui
			instance = this;
		}
		else if(instance != this) {
			Destroy(gameObject);
		}
		Setup();
	}

	public void Setup() {
		int myBogie = PlayerPrefs.GetInt("MyBogie");
		// GetInt returns 0 when "MyBogie" was never saved, so the first entry of bogies is the
		// default.
		cloneBogie = Instantiate(bogies[myBogie],
						bogies[myBogie].transform.position,  
						Quaternion.identity) as GameObject;
		// The child named "Shield" is kept so bonuses can toggle it and fruit can recognise it.
		bogieShield = cloneBogie.transform.FindChild("Shield").gameObject;
	}

	private void CheckGameOver() {
		if(lives < 1) {
			gameOver.SetActive(true);
			isGameOver = true;
			// The slowdown comes before newBestScore, so its Invoke delay runs in scaled time:
			// resetDelay 1 takes about 4 real seconds.
			Time.timeScale = 0.25f;
			newBestScore();
		}
	}

	public void Reset() {
		Time.timeScale = 1;
		SceneManager.LoadScene("game");
	}

	public void LoseLife() {
		lives--;
		Destroy(cloneBogie);
        // The character is respawned by name after resetDelay seconds while lives are left.
        if (lives > 0) {
            Invoke("SetupBogie", resetDelay);
        }
		ClearImageLive();
		shield = false;
		cloud = false;
		star = false;
		turbo = false;
		bombMalus = false;
		clessidra = false;
		messageX2.SetActive(false);
		bonusPoint = 1;
		resetTimerBonus();
        CheckGameOver();
    }
	private void SetupBogie() {
		int myBogie = PlayerPrefs.GetInt("MyBogie");
		cloneBogie = Instantiate(bogies[myBogie],
						bogies[myBogie].transform.position,  
						Quaternion.identity) as GameObject;
		bogieShield = cloneBogie.transform.FindChild("Shield").gameObject;
	}

	private void ClearImageLive() {
		// lives is already decremented here, so lives 2 hides livesImage[2] and lives 0 hides
		// livesImage[0].
		if (lives < 3) {
			livesImage[lives].SetActive(false);
		}
	}

	public void addScore(int newScoreValue) {
		// Example: a fruit worth 5 adds 10 while the star bonus sets bonusPoint to 2.
		score += newScoreValue * bonusPoint;
		scoreText.text = "Points: " + score;
	}

	public void newBestScore() {
		int bestScore = 0;
		if (percentBomb == 10) {
			bestScore = PlayerPrefs.GetInt("Facile"); 
		} else if (percentBomb == 30) {
			bestScore = PlayerPrefs.GetInt("Medio"); 
		} else {
			bestScore = PlayerPrefs.GetInt("Difficile"); 
		}

		// A new record is saved at once and no restart is scheduled;
		// UserInterfaceMenu.setNewRecord later stores the name and reloads.
		if (score > bestScore) {
			gameOver.SetActive(false);
			newRecord.SetActive(true);
			if (percentBomb == 10) {
				PlayerPrefs.SetInt("Facile", score); 
			} else if (percentBomb == 30) {
				PlayerPrefs.SetInt("Medio", score);
			} else {
				PlayerPrefs.SetInt("Difficile", score); 
			}
		} else {
			Invoke("Reset", resetDelay);
		}
	}

	IEnumerator CollectableWaves() {
    	yield return new WaitForSeconds(startWait);
        while (true)
        {
        	for (int i = 0; i < hazardCount; i++)
			{
				GameObject collectable;
				
				// Each spawn re-checks the flags: cloud never gives collectables[0], bombMalus
				// gives only it, otherwise percentBomb decides.
				if (cloud) {
					int index = Random.Range(1, collectables.Length);
					collectable = collectables[index];
				} else if (bombMalus) {
					collectable = collectables[0];
				} else {
					int random = Random.Range(0, 100);
					if (random < percentBomb) {
						collectable = collectables[0];
					} else {
						int index = Random.Range(1, collectables.Length);
						collectable = collectables[index];
					}
				}
				Vector3 spawnPosition = new Vector3(Random.Range(-3.2f, 3.2f), 2.68f, 0);
				Instantiate(collectable, spawnPosition, Quaternion.identity);
				
				yield return new WaitForSeconds(spawnWait);
			}
			yield return new WaitForSeconds(waveWait);
			
			// Game over is checked only after a full wave and its waveWait, so a wave that has
			// started still finishes spawning.
			if(isGameOver) {
				break;
			}
		}
    }

	private void resetTimerBonus() {
		timerBonus = 10;
	}

}
