/*
 * Holds the handlers that UI buttons call across scenes: loading scenes, setting GameManager's
 * static difficulty before a game, answering the pause and record dialogs through
 * GameManager.instance, and buying or selecting characters through Store.mystore.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UserInterfaceMenu : MonoBehaviour {

	public void openScore() {		
		SceneManager.LoadScene("_scores");
	}

	public void inizia(int difficolta) {
		// The values are static, so they survive loading "game"; a difficolta of 2 or any other
		// value gives the hardest set.
		if (difficolta == 0) {
			//facile
			GameManager.percentBomb = 10;
			GameManager.hazardCount = 15;
			GameManager.spawnWait = 1.5f;
			GameManager.waveWait = 1;
		} else if (difficolta == 1) {
			//medio
			GameManager.percentBomb = 30;
			GameManager.hazardCount = 20;
			GameManager.spawnWait = 0.8f;
			GameManager.waveWait = 0.5f;
		} else {
			//difficile
			GameManager.percentBomb = 50;
			GameManager.hazardCount = 30;
			GameManager.spawnWait = 0.8f;
			GameManager.waveWait = 0.2f;
		}
		SceneManager.LoadScene("game");
	}

	public void scegliLivello() {
		SceneManager.LoadScene("_newGame");
	}

	public void chiudiNo() {
		GameManager.instance.esci.SetActive(false);
		// Undoes the Time.timeScale of 0 that Escape sets in GameManager.Update.
		Time.timeScale = 1;
	}

	public void chiudiSi() {
		GameManager.instance.Reset();
		SceneManager.LoadScene("_menu");
	}

	public void setNewRecord(InputField inputName) {
		// Uses the same percentBomb test as newBestScore, so the name is saved under the
		// difficulty whose score was just stored.
		if (GameManager.percentBomb == 10) {
			PlayerPrefs.SetString("FacileNome", inputName.text); 
		} else if (GameManager.percentBomb == 30) {
			PlayerPrefs.SetString("MedioNome", inputName.text);
		} else {
			PlayerPrefs.SetString("DifficileNome", inputName.text); 
		}
		
		GameManager.instance.newRecord.SetActive(false);
		// Restores normal speed after the 0.25 game-over slowdown.
		Time.timeScale = 1;
		SceneManager.LoadScene("game");
	}

	public void openCredits() {
		SceneManager.LoadScene("_credits");
	}

	public void openStore() {
		SceneManager.LoadScene("_store");
	}

	public void acquistaUsa(int idBogie) {
		string keyBogie = "Bogie" + idBogie;
		int owned = PlayerPrefs.GetInt(keyBogie);
		if (owned == 1) {
			PlayerPrefs.SetInt("MyBogie", idBogie);
			Store.mystore.setInUso(idBogie);
		} else {
			int coin = PlayerPrefs.GetInt("Coin"); 
			// Example: with 120 coins, buying id 2 at 100 leaves 20; buying marks the character as
			// owned but does not select it.
			if (coin >= Store.mystore.prices[idBogie]) {
				coin -= Store.mystore.prices[idBogie];
				PlayerPrefs.SetInt("Coin", coin);
				PlayerPrefs.SetInt(keyBogie, 1);
				Store.mystore.coinText.text = "Coin: " + coin;
				Store.mystore.setAcquistato(idBogie);
			}
		}		
	}

}
