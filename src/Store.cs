/*
 * Drives the character store screen: it publishes itself as Store.mystore so UserInterfaceMenu
 * buttons can reach it, shows the coin balance, and labels each slot from its "Bogie" + index
 * ownership flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Store : MonoBehaviour {

	public Text coinText;
	public Text[] bogiesText;

	public int[] prices;

	public static Store mystore;

	// Use this for initialization
	void Start () {
		int coin = PlayerPrefs.GetInt("Coin");
		coinText.text = "Coin: " + coin;
		// The first character is always marked as owned, so it is never offered for sale.
		PlayerPrefs.SetInt("Bogie0", 1);
		setInUso(PlayerPrefs.GetInt("MyBogie"));

		// These prices replace any inspector values; each index matches the id passed to
		// acquistaUsa.
		prices = new int[3];
		prices[0] = 0;
		prices[1] = 50;
		prices[2] = 100;
	}	

	void Awake() {
		if(mystore == null) {
			mystore = this;
		} else if(mystore != this) {
			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene("_menu");
		}
	}

	public void setInUso(int bogiePos) {
		for (int i = 0; i < bogiesText.Length; i++) {
			if (PlayerPrefs.GetInt("Bogie" + i) == 1) {
				if (bogiePos == i) {
					bogiesText[i].text = "In use";
				} else {
					bogiesText[i].text = "Purchased";
				}
			} else {
				bogiesText[i].text = "Buy";
			}
		}
	}

	public void setAcquistato(int bogiePos) {
		bogiesText[bogiePos].text = "Purchased";
	}

}
