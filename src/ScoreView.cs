/*
 * Shows the saved best score and player name for each of the three difficulties, read from the
 * PlayerPrefs keys that GameManager and UserInterfaceMenu write, and returns to the menu on
 * Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreView : MonoBehaviour {

	private int facile;
	private int medio;
	private int difficile;

	private string facileNome;
	private string medioNome;
	private string difficileNome;

	public Text facileText;
	public Text medioText;
	public Text difficileText;

    // Use this for initialization
    void Start()
    {
		facile = PlayerPrefs.GetInt("Facile");
		medio = PlayerPrefs.GetInt("Medio");
		difficile = PlayerPrefs.GetInt("Difficile");

		// setNewRecord writes the names, apart from the scores written in newBestScore.
		facileNome = PlayerPrefs.GetString("FacileNome");
		medioNome = PlayerPrefs.GetString("MedioNome");
		difficileNome = PlayerPrefs.GetString("DifficileNome");

		facileText.text = facileNome + ": " + facile;
		medioText.text = medioNome + ": " + medio;
		difficileText.text = difficileNome + ": " + difficile;
    }

    // Update is called once per frame
    void Update()
    {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene("_menu");
		}
    }
}
