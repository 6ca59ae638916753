/*
 * Makes a fruit award points: touching the player or the current shield object adds scoreValue
 * through GameManager, which applies the active multiplier, and spawns a collect effect.
 */
using UnityEngine;

public class DestroyFruitByContact : MonoBehaviour {

    public int scoreValue;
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
		if(other.tag == "Bomb") {
			return;
		}

		if(other.tag == "Fruit") {
			return;
		}

		// Any other contact that is not fruit or bomb removes the fruit without scoring.
		if(other.tag == "Player" || other.gameObject == gameManager.bogieShield)
		{
            gameManager.addScore(scoreValue);
            Instantiate(playerCollect, other.transform.position, other.transform.rotation);
        }
        Destroy(gameObject);
		
    }
}
