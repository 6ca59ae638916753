/*
 * Plays a two-step splash animation and then opens the menu: the logo slides left, then the
 * website text slides right, and the two flags keep the steps in order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AnimationSplashScreen : MonoBehaviour {

	public Text website;
	public Image logo;
	public RectTransform canvas;

	private bool finito_uno;
	private bool finito_due;

    // Use this for initialization
    void Start()
    {
    	canvas = transform.gameObject.GetComponent<RectTransform> ();
    }

    // Update is called once per frame
    void Update()
    {
    	if (finito_due) {
    		SceneManager.LoadScene("_menu");
    	} else if (finito_uno) {
    		float newX = website.transform.position.x + 6f;
    		// Screen.width/2 is integer division, so on a 1080-pixel screen the text stops once
    		// its next x would reach 540.
    		if (newX < (Screen.width/2)) {
    			website.transform.position = new Vector2(newX, website.transform.position.y);
    		} else {
    			finito_due = true;
    		}

    	} else {
    		float newX = logo.transform.position.x - 3;	
    		if (newX < (Screen.width/2)) {
    			finito_uno = true;
    		} else {
    			logo.transform.position = new Vector2(newX, logo.transform.position.y);
    		}
    	}
    }
}
