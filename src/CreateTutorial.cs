/*
 * Runs a one-time timed tutorial, shown only while the TutorialDone preference is 0. StartTutorial
 * shows the tutorial UI, and DelayInUI then waits 5 s and hides the touch hint. Each object in
 * tweenScaledObjects, in order, then pulses its TweenScale while descriptions[i] is shown, and the
 * ready button appears at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreateTutorial : MonoBehaviour {
	
	public GameObject tutorialUI, touchImage, description, readyBtn;
	public GameObject[] tweenScaledObjects;

	private string[] descriptions;

	void Start () {
		// StartTutorial writes into this array, so it relies on Start having run first.
		descriptions = new string[6];	
	}

	public void StartTutorial(){
		if (PlayerPrefs.GetInt ("TutorialDone", 0).Equals (0)) {
			tutorialUI.SetActive (true);
			AssignDescriptions ();
			StartCoroutine (DelayInUI (5));
		}
	}

	void AssignDescriptions(){
		descriptions [0] = "Press this to start attack when carrying a weapon.";
		descriptions [1] = "Press to couch the player.";
		descriptions [2] = "Move in the environment.";	
	}

	IEnumerator DelayInUI(float time){
		yield return new WaitForSeconds (time);
		touchImage.SetActive (false);
		description.GetComponent<Text> ().text = string.Empty;
		int i = 0;
		foreach (GameObject obj in tweenScaledObjects) {
			// Each object takes 1.2 s plus 6 s, so with three objects the ready button appears 5 +
			// 3 × 7.2 = 26.6 s of scaled time after the coroutine starts.
			yield return new WaitForSeconds (1.2f);
			ToggleTweenScale (obj, true, i);
			yield return new WaitForSeconds (6f);
			ToggleTweenScale (obj, false, i);
			i++;
		}
		ActivateReady ();
	}

	void ToggleTweenScale(GameObject obj, bool toggle, int i){

		obj.GetComponent<TweenScale> ().enabled = toggle;
		if (toggle) {
			description.GetComponent<Text> ().text = descriptions [i];
		} else {
			description.GetComponent<Text> ().text = string.Empty;
		}

	}

	void ActivateReady(){
		readyBtn.SetActive (true);
		readyBtn.GetComponent<TweenScale> ().enabled = true;
	}
}
