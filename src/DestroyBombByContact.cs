/*
 * Makes a bomb cost a life: touching the player while isImmune is off calls LoseLife, spawns an
 * explosion and removes the player; the bomb then destroys itself.
 */
using UnityEngine;

public class DestroyBombByContact : MonoBehaviour {

	private GameManager gameManager;
	public GameObject playerExplosion;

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
		if(other.tag == "Fruit") {
			return;
		}
		if(other.tag == "Bomb") {
			return;
		}

		// While isImmune is set, touching the player only removes the bomb.
		if(other.tag == "Player" && !gameManager.isImmune) {
			gameManager.LoseLife();
			Instantiate(playerExplosion, other.transform.position, other.transform.rotation);
			Destroy(other.gameObject);
		}

		Destroy(gameObject);
	}
}
