/*
 * Drives the level picker: on start it collects the lock overlays from a scene object and reveals
 * level buttons according to the saved unlock count. Picking a level saves its number to
 * PlayerPrefs, shows an interstitial and loads a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectManager : MonoBehaviour {

	public Button[] levelBtns;
	public GameObject[] lockBtns;

	public GameObject loadingImage;

	AudioSource tapSound;


	public bool isLevelSelect = true;
	// Use this for initialization
	void Start () {

		tapSound = GetComponent<AudioSource> ();

		if (isLevelSelect) {
			// Must run before SetLevelLocks, because it replaces lockBtns with the scene's lock
			// objects.
			AssignLockButtons ();
			SetLevelLocks ();
			ConsoliAds.Instance.LogScreen("LevelSelection");
		}
	}

	public void SelectLevel(int levelNo){
		tapSound.Play();
		print (levelNo);
		loadingImage.SetActive (true);
		// Saved and flushed before the async load so the next scene can read the chosen level.
		PlayerPrefs.SetInt ("level", levelNo);
		PlayerPrefs.Save ();
		ConsoliAds.Instance.ShowInterstitial(2);
		// Level 1 and below go to their own scene; every higher level shares MainGame.
		if (levelNo <= 1) {
			SceneManager.LoadSceneAsync ("level1");
		} else {
			SceneManager.LoadSceneAsync ("MainGame");
		}
	}

	public void BackToMain(){
		tapSound.Play();
		SceneManager.LoadScene("MainMenu");

	}

	void SetLevelLocks(){
		string mode = PlayerPrefs.GetString ("CurrentMode", "Easy");
		print (mode);
		int levelsCompleted= PlayerPrefs.GetInt("UnlockedLevels",1);
		print (levelsCompleted);
		// Clamped so the loop stays within ten buttons.
		if (levelsCompleted > 10) {
			levelsCompleted = 10;
		}

		// Runs one fewer times than the count: 3 unlocks indices 0 and 1, and the default of 1
		// unlocks nothing.
		for (int i = 0; i < levelsCompleted-1; i++) {
			levelBtns [i].gameObject.SetActive (true);
			lockBtns [i].SetActive (false);
		}

	}

	 void AssignLockButtons(){

		Transform Locks = GameObject.Find("Locks").transform;
		// Holds 12 entries; children fill it in hierarchy order.
		lockBtns = new GameObject[12];

		int i = 0;

		foreach(Transform child in Locks){
			//child is your child transform
			lockBtns[i++] = child.gameObject;
		}

	}
	
}
