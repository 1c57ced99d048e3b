/*
 * Drives the in-game menus: the scene opens frozen on an objective panel chosen by the saved
 * level, and OkPressed hides that panel, enables the GM object, starts its ScriptManager and
 * unfreezes time. TogglePauseScreen swaps the pause and game UI, freezing time and the player
 * camera while paused. Restart, LoadMenu and NextLevel each leave the current scene.
 * Time.timeScale is the state these methods share: it is 0 while a panel blocks play, and it is
 * set back to 1 before any scaled-time wait starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ButtonControls : MonoBehaviour {

	public GameObject pauseContainer;
	public GameObject gameUIContainer;
	public GameObject loadingImage;
	public GameObject objectiveContainer;
	public GameObject mobileRig;
	public GameObject GM;
	public Text objectiveText;
	private int level = 1;

	void Start(){
		// Time stays frozen behind the objective panel until OkPressed sets it back to 1.
		Time.timeScale = 0;
		level = PlayerPrefs.GetInt ("level", 1);
		SetObjectives ();
	}

	void SetObjectives(){
		print (level);
		string[] objectives = new string[12];

		objectives [0] = "Escape from the prison and rescue your brother from the cage.";
		objectives [1] = "Reach out the destination without getting caught.";
		objectives [2] = "Sneak attack the policemen and loot their weapons.";
		objectives [3] = "find a way to bridge and cross it.";
		objectives [4] = "Find out the cave to protect the brother.";
		objectives [5] = "Cut down Woods to survive";
		objectives [6] = "Kill 2 stag to survive";
		objectives [7] = "Take Revenge of your brother from army.";
		objectives [8] = "Attack on the armybase!";
		objectives [9] = "Take the horse and reach out the horse area.";
		objectives [10] = "Free more animals from prison.";
		objectives [11] = "Fight with army.";

		// The saved level is 1-based, so level 1 shows objectives[0] and level 12 shows
		// objectives[11].
		if(objectiveText)
			objectiveText.text = objectives [level - 1];
	}

	public void TogglePauseScreen(bool isPaused){

		GameObject cam = GameObject.Find("Main Camera");

		if (isPaused) {
			Time.timeScale = 0;
			cam.GetComponent<TPSA_PlayerCamera> ().enabled = false;
			ConsoliAds.Instance.ShowInterstitial (3);
		} else {
			Time.timeScale = 1;
			// WaitForSeconds counts scaled time, so timeScale must be 1 before this starts; the
			// camera is re-enabled 0.5 s after the unpause.
			StartCoroutine (WaitForCamOpen (0.5f, cam));
		}

		GameObject.Find ("GameManager").GetComponent<AudioSource> ().enabled = !isPaused;

		if (mobileRig) {
			mobileRig.SetActive (!isPaused);
		}

		pauseContainer.SetActive (isPaused);
		gameUIContainer.SetActive (!isPaused);

	}

	IEnumerator WaitForCamOpen(float time, GameObject cam){
		yield return new WaitForSeconds (time);
		cam.GetComponent<TPSA_PlayerCamera> ().enabled = true;
	}

	public void Restart(){
		loadingImage.SetActive (true);
		int level = PlayerPrefs.GetInt ("level");
		StartCoroutine (StartLevel (level));
	}

	IEnumerator StartLevel(int level){
		// Reloads the current scene by name, and the loop only yields once per frame until loading
		// finishes.
		AsyncOperation async = SceneManager.LoadSceneAsync (SceneManager.GetActiveScene().name);
		while (!async.isDone) {
			yield return null;
		}
	}

	public void LoadMenu(){
		
		if(GameObject.Find("SoundManager")) {
			GameObject.Find ("SoundManager").GetComponent<AudioSource> ().Play ();
		}
		SceneManager.LoadScene ("MainMenu");
	}
	public void NextLevel(){
		// Time is unfrozen first, because the 3 s scaled-time wait in WaitForLevelSelection would
		// never finish while timeScale is 0.
		Time.timeScale = 1;
		loadingImage.SetActive (true);
		StartCoroutine (WaitForLevelSelection ());

	}
	IEnumerator WaitForLevelSelection(){
		//show Ad 
		yield return new WaitForSeconds (3f);
		ConsoliAds.Instance.ShowInterstitial (1);
		SceneManager.LoadScene("LevelSelect");
	}

	public void OkPressed(){
		objectiveContainer.SetActive (false);
		gameUIContainer.SetActive (true);
		if (mobileRig) {
			mobileRig.SetActive (true);
		}
		GM.SetActive (true);
		GM.GetComponent<ScriptManager> ().StartLevel ();
		Time.timeScale = 1;
	}
}
