/*
 * Handles a falling bonus or malus pickup: when the player or its shield touches it, it spawns a
 * collect effect and, by its own tag, sets a GameManager flag or changes the shared player speed;
 * GameManager then times the flag out.
 */
using UnityEngine;

public class BonusMalus : MonoBehaviour {

	private GameManager gameManager;
	public GameObject playerCollect;

	// Use this for initialization
	void Start () {
		GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
		if(gameControllerObject != null)
		{
			gameManager = gameControllerObject.GetComponent<GameManager>();
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		// Returning before Destroy keeps the pickup alive when it overlaps falling fruit or bombs;
		// any other collider still removes it.
		if(other.tag == "Fruit") {
			return;
		}

		if(other.tag == "Bomb") {
			return;
		}

		if(other.tag == "Player" || other.tag == "Shield"){			
            Instantiate(playerCollect, other.transform.position, other.transform.rotation);
			
			if (this.gameObject.tag == "Shield") {
				gameManager.isImmune = true;
				gameManager.shield = true;
				gameManager.bogieShield.SetActive(true);
			} else if(this.gameObject.tag == "Cloud") {
				gameManager.cloud = true;
			} else if(this.gameObject.tag == "Star") {
				gameManager.star = true;
			} else if(this.gameObject.tag == "Turbo") {
				PlayerController.increaseSpeed();
				gameManager.turbo = true;
			} else if(this.gameObject.tag == "BombMalus") {
				gameManager.bombMalus = true;
			} else if(this.gameObject.tag == "Clessidra") {
				PlayerController.decreaseSpeed();
				gameManager.clessidra = true;
			} else if(this.gameObject.tag == "Coin") {
				// Coins persist across sessions, and the Store spends from the same key.
				int coin = PlayerPrefs.GetInt("Coin");
				coin ++;
				PlayerPrefs.SetInt("Coin", coin);
			}
		}
		Destroy(gameObject);
	}
}
