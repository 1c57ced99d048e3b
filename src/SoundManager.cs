/*
 * Keeps one music object across scene loads: later copies destroy themselves, and the survivor
 * starts its AudioSource 6.5 seconds after waking.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
	// Singleton
	private static SoundManager instance = null;

	private void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy (this.gameObject);
			return;
		}
		instance = this;
		StartCoroutine (WaitForSound (6.5f));
		DontDestroyOnLoad (this.gameObject);
	}

	IEnumerator WaitForSound(float time){
		yield return new WaitForSeconds (time);
		GetComponent <AudioSource> ().Play();
	}
}
