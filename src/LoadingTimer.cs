/*
 * Runs a loading splash: a static counter decides whether Start shows an ad and hides the splash
 * at once, or shows another ad after three seconds; EndAnimation hides it and enables button
 * tweens.
 */
using UnityEngine;
using System.Collections;

public class LoadingTimer : MonoBehaviour {

	public GameObject SoundObj;
	public AudioClip Sound;
	private AudioSource Audio;
	/// <summary>
	/// Static, so all instances share it; only the value 1 makes Start skip the splash.
	/// </summary>
	public static int iterator = 0;
	public GameObject[] tweenBtns;

	// Use this for initialization
	void Start () {

		if (iterator == 1) {
			ConsoliAds.Instance.ShowInterstitial(0);
			ActiveTweenMovement();
			this.gameObject.transform.parent.gameObject.SetActive(false);
		
		} else {
			
			StartCoroutine(CallAd());
		}
	}

	public void Sound1(){
		// Sound2, SlowVolume and Stop use this cached AudioSource, so Sound1 must run first.
		Audio =  this.gameObject.GetComponent<AudioSource>();
		Audio.Play();
	}

	public void Sound2(){
		
		Audio.clip = Sound;
		Audio.Play();
	}

	public void SlowVolume(){
		Audio.volume = 0.3f;
	}

	public void Stop(){
		Audio.Stop();
	}

	public void EndAnimation(){
		this.gameObject.transform.parent.gameObject.SetActive(false);
		iterator = iterator+1;
		ActiveTweenMovement();
		print("MenuCall1");


	}

	void ActiveTweenMovement(){
		
		foreach(GameObject tweenBtn in tweenBtns)
		{
			tweenBtn.GetComponent<TweenPosition>().enabled = true;
		}
	}
	IEnumerator CallAd(){
		
		yield return new WaitForSeconds(3);
		
		print("splash ad");
		ConsoliAds.Instance.ShowInterstitial(7);

	}
}
