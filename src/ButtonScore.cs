/*
 * Loads the "_scores" scene when a UI button calls openScore.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonScore : MonoBehaviour {

	public void openScore() {
		SceneManager.LoadScene("_scores");
	}
}
