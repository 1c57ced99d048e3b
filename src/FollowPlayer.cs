using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ping-pongs along waypoints. It chases a visible player between minRange and maxRange and halts
/// inside minRange.
/// </summary>
public class FollowPlayer : MonoBehaviour {
	
	public Transform target, rayOrigin, GM, wayPointsMainObject;
	public float minRange = 4f, maxRange = 15f, walkSpeed = 2, runSpeed = 4f;
	public int currentPoint;
	public bool canPatrol, startAttack, isAttacked;
	public AudioClip walkingClip;

	private UnityEngine.AI.NavMeshAgent agent;
	private Animator anim;
	private AudioSource source;
	private Transform[] wps;
	private ScriptManager mgr;
	private TPSA_PlayerController pController;
	private AIAttack aiController;
	private bool reverse, startWait, isSoundPlayed;
	private float currentfollowRange = 9f;
	public bool canFollowPlayer = true;


	void Start () {
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		anim = GetComponent<Animator> ();
		source = GetComponent<AudioSource> ();
		pController = target.GetComponent<TPSA_PlayerController> ();
		aiController = GetComponent<AIAttack> ();

		if (wayPointsMainObject) {
			GetWayPoints ();
		}
	}

	/// <summary>
	/// Waypoints are the direct children in hierarchy order. Patrol needs at least one child, since
	/// Patrol reads wps[currentPoint].
	/// </summary>
	void GetWayPoints(){
		wps = new Transform[wayPointsMainObject.childCount];
		int i = 0;
		foreach (Transform child in wayPointsMainObject) {
			wps [i] = child;
			i++;
		}
		canPatrol = true;
	}

	void Update () {
		
		CheckPlayerDistance ();
		Patrol ();
	}

	//Check player distance if player is out of  range then AI patrols else AI follows player

	void CheckPlayerDistance(){

		//if player is dead, Ai will stop following..
		float distance = Vector3.Distance (transform.position, target.position);

		if (!pController.IsDead) {

			// Both bounds are strict. A distance of exactly minRange goes to the stop branches,
			// and exactly maxRange counts as out of range.
			if ((distance < maxRange && distance > minRange)) {

				// A crouched player inside this band is neither followed nor stopped for.
				if (!pController.IsCrouched) {

					if (rayOrigin) {
						// Unit direction from this enemy toward the player.
						Vector3 fwd = -(transform.position - target.position).normalized;
						// Once startAttack is set, following no longer needs line of sight.
						if (!startAttack && CheckRayCast (fwd)) {
							Follow ();
						} else if (startAttack) {
							Follow ();
						}
					}
					else {
						Follow ();
					}

				}

			}
			else if ((distance <= minRange) && canFollowPlayer && !aiController.canShoot) {

				StopFollowing (true);
				print ("kareeb but not can shoot");
			}
			else if((distance <= minRange) && aiController.canShoot) {
				if (!pController.IsCrouched) {
					StopFollowing (true);
				} else if (rayOrigin) {
					// A crouched player up close only halts the enemy when seen along rayOrigin's
					// own forward direction.
					Vector3 fwd = rayOrigin.forward;
					if (!startAttack && CheckRayCast (fwd)) {
						StopFollowing (true);
					}
				}

			}
			/*
			 * when player is out of AI's range, its either AI will follow player continously or 
			 * AI will go back to patrol after some time when player is not in AI's range..
			 */
			else if (!isAttacked) {
				StopFollowing (false);
				// Back to the waypoint patrol, where there are waypoints.
				canPatrol = wps != null;
			}
			else {
				Follow ();
			}
		} else {
			StopFollowing (false);
		}

	}

	void CheckFollowCrouch(){

		if (!pController.IsCrouched) {

			if (rayOrigin) {
				Vector3 fwd = -(transform.position - target.position).normalized;
				if (CheckRayCast (fwd) && !canFollowPlayer) {
					Follow ();
				}
			} else {
				Follow ();
			}

		} 
		else if (rayOrigin) {
			Vector3 fwd = rayOrigin.forward;
			if (CheckRayCast (fwd) && !canFollowPlayer) {
				Follow ();
			}
		}		
		else {
			Follow ();
		} 
	}

	void CheckStopFollowing(){

		if (!pController.IsCrouched) {

			if (rayOrigin) {
				Vector3 fwd = -(transform.position - target.position).normalized;
				if (CheckRayCast (fwd) && !startAttack) {
					StopFollowing (true);
				}
			} else {
				StopFollowing (true);
			}

		} 
		else if (rayOrigin) {
			Vector3 fwd = rayOrigin.forward;
			if (CheckRayCast (fwd) && !startAttack) {
				StopFollowing (true);
			}
		}		
		else {
			StopFollowing (true);
		} 
	}

	void Follow(){
		print ("follow kar rha ha");
		startAttack = false;
		agent.SetDestination (target.position);
		agent.Resume ();
		transform.LookAt(target);
		ToggleAlertness (runSpeed, false, "walk");
		ToggleAlertness (runSpeed, true, "run");
		canPatrol = false;
		canFollowPlayer = true;
	}

	void StopFollowing(bool canAttack){
		agent.Stop ();
		anim.SetBool ("walk", false);
		anim.SetBool ("run", false);
		// canPatrol is cleared only for the attacking stop.
		startAttack = canAttack;
        if (canAttack) {
            canPatrol = false;
        }
	}

	//Check raycast for player if there is hindrance between AI and player..
	bool CheckRayCast(Vector3 dir){
		RaycastHit hit;
		// -513 is ~(1 << 9), which means every layer except layer 9.
		int layerMask = -513;
		Debug.DrawRay (rayOrigin.position, dir, Color.red);
		if (Physics.Raycast (rayOrigin.position, dir, out hit, 100f, layerMask)) {
			print ("ray cast hitting: "+ hit.transform);
			// Line of sight needs the first hit within 100 units to be on the target transform
			// itself. Any collider in between blocks it.
			if (hit.transform == target) {
				return true;
			} else { 
				return false;
			}
		}
		return false;
	}

	//function to patrol AI.
	void Patrol(){

		if (canPatrol) {

			//while AI is patrolling, it will first get the distance between current waypoint and it.
			//If it reaches a wayPoint, it gets the next WayPoint
			//When AI is going to its destination, it will call ToggleAlertness function to toggle its animations and speed booleans..
			//While AI is going to start wp or end wp, it will stop for some time caled startwait..
			float distance = Vector3.Distance (transform.position, wps [currentPoint].position);

			// A waypoint counts as reached within 0.5 units. The index climbs to the last waypoint
			// and then descends to 0.
			if (distance < 0.5f) {
				if ((currentPoint < wps.Length - 1) && !reverse) {
					currentPoint++;
				} else if (currentPoint <= 0) {
					// startWait ensures only one 3 s pause is started per end.
					if (!startWait && reverse) {
						StartCoroutine (WaitAfterPatrolling ());
						startWait = true;
					}
					reverse = false;
				} else {
					currentPoint--;

					if (!startWait && !reverse) {
						StartCoroutine (WaitAfterPatrolling ());
						startWait = true;
					}
					reverse = true;
				}
			}
			if (!startWait) {
				ToggleAlertness (walkSpeed, false, "run");
				ToggleAlertness (walkSpeed, true, "walk");
				agent.Resume ();
				agent.SetDestination (wps [currentPoint].position);
			} else {
				// While waiting, the agent is held still and the walk animation is off.
				agent.Stop ();
				ToggleAlertness (walkSpeed, false, "walk");
			}
		}
	}

	void ToggleAlertness(float speed, bool animState, string animName){
		agent.speed = speed;
		anim.SetBool (animName, animState);
	}

	IEnumerator WaitAfterPatrolling(){
		yield return new WaitForSeconds (3f);
		startWait = false;
		// After the pause, the enemy turns toward the waypoint it will head to next.
		transform.LookAt (wps [currentPoint]);
	}

	void SetSound(){
		source.clip = walkingClip;
		if(!source.isPlaying)
			source.Play ();
	}
}
