using UnityEngine;

/// <summary>
/// Removes its object 3 seconds after it appears.
/// </summary>
public class DestroyByTime : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy(gameObject, 3);
	}
}
