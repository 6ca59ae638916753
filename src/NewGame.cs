using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class NewGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Shows an ad only if one is ready; otherwise play starts without one.
		ShowAd();
	}
	
	// Update is called once per frame
	void Update () {
		// Back button returns to the menu.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene("_menu");
		}
	}

	public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
}
