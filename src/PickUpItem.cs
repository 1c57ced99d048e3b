/*
 * Consumes the pickup on the first Player-tagged touch. A health item starts healing, and any
 * other item goes to IncreaseAmmo. The sound then plays, the mesh is hidden, and the object is
 * destroyed five seconds later.
 */
using System.Collections;
using UnityEngine;

public class PickUpItem : MonoBehaviour
{
	GameObject player;
	public string itemName = string.Empty;
	public int IncAmount;
	bool isTriggered;

	void Awake ()
	{
		player = GameObject.FindGameObjectWithTag ("Player");
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag ("Player") && !isTriggered) {
			isTriggered = true;
			if (itemName.Equals ("health")) {
				IncreaseHealth ();
			} else {
				IncreaseAmmo ();
			}
			GetComponent<AudioSource> ().Play ();
			GetComponent<MeshRenderer> ().enabled = false;
			Destroy (gameObject, 5.0f);
		}
	}

	void IncreaseHealth ()
	{
		StartCoroutine (Increase ());
	}

	void IncreaseAmmo ()
	{
	}

	IEnumerator Increase ()
	{
		int incHealthCount = 1;
		int incCount = 1;
		// Adds 1 health every 0.02 seconds for at most IncAmount steps, stopping at 100. For
		// example, IncAmount 30 at health 90 ends after 10 steps.
		while (incCount <= IncAmount && player.GetComponent<TPSA_PlayerController> ().Health < 100)
		{
			yield return new WaitForSeconds (0.02f);
			player.GetComponent<TPSA_PlayerController> ().Health += incHealthCount; // Increment health count
			if (player.GetComponent<TPSA_PlayerController> ().Health >= 100)
			{

				break;
			}
			incCount++;
		}
	}
}
