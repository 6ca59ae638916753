using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PunteggiView : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Back button returns to the menu.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene("_menu");
		}
	}
}
