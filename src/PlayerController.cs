/*
 * Moves the player sideways by device tilt and keeps x within xMin and xMax; speed is static so
 * pickups and GameManager can scale it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public static float speed;
	public float mySpeed; //evitare il decadimento esponenziale
	public float xMin , xMax;

	private Rigidbody2D rb;
	private Vector2 playerPos;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D>();
		speed = mySpeed;
	}

	void FixedUpdate() {
		float movHorizontal = Input.acceleration.x;
		Vector2 movement = new Vector2(movHorizontal, 0);
		rb.velocity = movement * speed;
		rb.position = new Vector2(Mathf.Clamp(rb.position.x, xMin, xMax), transform.position.y);
	}
	
	public static void increaseSpeed(){
		// Turbo doubles the speed and GameManager halves it on expiry: 4 becomes 8, then 4 again.
		speed *= 2;
	}

	public static void decreaseSpeed(){
		speed /= 2;
	}
}
