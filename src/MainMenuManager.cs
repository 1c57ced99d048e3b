/*
 * Main menu handlers: each button plays a tap sound, then starts the game, opens a store page or
 * toggles music on the persistent SoundManager object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {

	public Button soundBtn, muteBtn;
	GameObject SoundMgr;

	AudioSource tapSound;
	public GameObject loadingImg;
	// Use this for initialization
	void Start () {
		// Restores normal time, which the scaled WaitForSeconds in WaitForLevelSelection depends
		// on.
		Time.timeScale = 1f;

		SoundMgr = GameObject.Find("SoundManager");
		tapSound = GetComponent<AudioSource> ();
		ConsoliAds.Instance.LogScreen("MainMenu");
		
	}

	public void PlayGame(){
		tapSound.Play();
		loadingImg.SetActive(true);
		ConsoliAds.Instance.ShowInterstitial(1);
		// The scene change happens after a fixed 10 seconds, whether or not the interstitial was
		// shown or closed.
		StartCoroutine(WaitForLevelSelection());
	}

	IEnumerator WaitForLevelSelection(){
		yield return new WaitForSeconds(10);
		SceneManager.LoadScene ("LevelSelect");
	}

	public void More(){
		tapSound.Play();
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
	}

	public void RateUs(){
		tapSound.Play();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.gv.risenapes.junglesurvival");
	}

	/// <summary>
	/// True shows soundBtn and plays the SoundManager audio; false shows muteBtn and stops it.
	/// </summary>
	public void ToggleSound(bool isMute){
		print (isMute);
		soundBtn.gameObject.SetActive (isMute);
		muteBtn.gameObject.SetActive (!isMute);
		if (isMute)
			SoundMgr.GetComponent <AudioSource> ().Play();
		else
			SoundMgr.GetComponent <AudioSource> ().Stop();
	}
}
