/*
 * Holds a vehicle's health and handles its destruction: blasting marks it dead, pushes it with an
 * explosion force, spawns effects, then fails the level for the player or counts a kill toward a
 * level win for others.
 */
using UnityEngine;
using UnityEngine.AI;


public class VehicleHealthScript : MonoBehaviour {

	public float health = 100f;
	public float armorHealth;
	public bool isPlayer = true;
	public bool dead;
	public GameObject explosionFx, explosionFxSound, GM;
	public float explosionPower = 100.0F;
	public float explosionRadius = 5.0F;

	public void Blast(){
		// dead is set before any effects, so repeated calls do nothing.
		if (dead)
			return;

		ScriptManager SM = GM.GetComponent <ScriptManager> ();

		dead = true;
		ApplyExplosionForce ();

		if (isPlayer) {
			SM.LevelFailed ();
		} else if (!isPlayer) {
			CheckWin ();
			// Objects tagged house stay in the scene; others are removed after 4 seconds.
			if(!CompareTag ("house"))
			Destroy (this.gameObject, 4f);
		}


	}


	void ApplyExplosionForce(){

		Rigidbody Obj = GetComponent <Rigidbody> ();

		if (Obj) {
			Obj.useGravity = true;
			Obj.isKinematic = false;
			// The blast point sits one unit below the vehicle; VelocityChange ignores mass.
			Vector3 explosionPos = transform.position + new Vector3 (0f, -1f, 0f);
			Obj.AddExplosionForce (explosionPower, explosionPos, explosionRadius, 0f, ForceMode.VelocityChange);
		}

		if (GetComponent <NavMeshAgent> ()) {
			// Disabling the agent also makes FollowPlayer return early for this vehicle.
			GetComponent <NavMeshAgent> ().enabled = false;
		}

		InstantiateExplosionFx ();

	}

	void InstantiateExplosionFx(){
		GameObject explosion = Instantiate (explosionFx, transform.position, Quaternion.identity);
		explosion.transform.parent = transform;
	}

	 void InstantiateSound(){
		GameObject expSound = Instantiate (explosionFxSound, transform.position, Quaternion.identity);
		Destroy (expSound, 2.0f);
	}

	void CheckWin(){

		// Looks the manager up by name rather than using GM.
		ScriptManager SM = GameObject.Find ("GameManager").GetComponent <ScriptManager> ();

		SM.killCount++;

		// The level completes when kills reach the total, e.g. 5 of 5.
		if (SM.killCount >= SM.totalKillCount) {
			SM.LevelComplete ();
		}
	}

}
