/*
 * Runs a one-time helicopter drop. Twenty-five seconds after Start, the helicopter appears at
 * start and flies toward destination. On arrival it instantiates objToGenerate at spawnPoint,
 * shows the rope and fires the rope animation trigger. Two seconds later it heads back to start
 * and destroys this whole object once it arrives. canMove gates movement in Update, and spawned
 * decides which arrival action runs.
 */
using UnityEngine;
using System.Collections;

public class HelicopterEntrance : MonoBehaviour {
	public GameObject helicopter, objToGenerate, rope;
	public Transform destination, start, spawnPoint;
	bool canMove, spawned;
	
	void Start () {
		StartCoroutine (WaitForSpawning (25.0f));
	}

	void Update () {
		if (!canMove) return;

		float distance = Vector3.Distance (helicopter.transform.position, destination.position);
		if (distance < 0.1f) {
			if (!spawned)
				Spawn ();
			else
				Destroy (gameObject);
		} else {
			// MoveTowards never overshoots, so the 0.1 distance check is always reached
			// eventually.
			helicopter.transform.position = Vector3.MoveTowards (helicopter.transform.position, destination.position, 6.0f * Time.deltaTime);
			helicopter.transform.LookAt (destination);
		}
	}

	IEnumerator WaitForSpawning (float time) {
		yield return new WaitForSeconds (time);
		helicopter.SetActive (true);
		HelicopterMovment ();
	}

	void HelicopterMovment () {
		helicopter.transform.position = start.position;
		canMove = true;
	}

	void Spawn () {
		canMove = false;
		spawned = true;
		GameObject obj = Instantiate (objToGenerate, spawnPoint.position, spawnPoint.rotation);
		obj.SetActive (true);
		rope.SetActive (true);
		obj.GetComponent<Animator> ().SetTrigger ("rope");
		StartCoroutine (WaitForGoBack (obj));
	}

	IEnumerator WaitForGoBack (GameObject obj) {
		yield return new WaitForSeconds (2.0f);
		rope.transform.parent = helicopter.transform;
		destination = start;
		obj.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
		canMove = true;
	}
}
