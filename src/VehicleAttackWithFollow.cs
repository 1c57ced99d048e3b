/*
 * Enemy vehicle behavior picked each frame: chase the target with a NavMeshAgent, or drive
 * straight to a destination point and then attack from there. Attacks show an indicator, fire a
 * cloned missile after a delay and re-arm later through a coroutine. While attacking, the vehicle
 * also shuttles between two points, and a health bar scales with remaining health.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class VehicleAttackWithFollow : MonoBehaviour {

	public float speed = 10.0f;
	public float moveSpeed = 3f;
	public float timeToAttack = 2.1f;
	public Transform target;
	public float playerRange = 4f;
	public float maxRange = 15f;

	public float damageAmt = 15f;

	public Transform destination;
	public Transform attackingPoint;



	public Transform from, to;
	public GameObject weapon, weaponIndicator;
	public GameObject description, healthPivot;


	private bool startAttack;
	private float time;
	private bool canThrow = true; 
	private bool canMove = true;
	public bool canFollow = true;
	private float startingHealth;
	private float attackTime = 2f;

	private NavMeshAgent agent;
	private VehicleHealthScript healthController;

	// Use this for initialization
	void Start () {
		// Only assigned when present, yet FollowPlayer reads agent, so canFollow needs a
		// NavMeshAgent.
		if (GetComponent <NavMeshAgent> ()) {
			agent = GetComponent <NavMeshAgent> ();
		}
		healthController = GetComponent <VehicleHealthScript>();
		// Captured once as the health bar's denominator: 25 of 100 scales it to 0.25 on x.
		startingHealth = healthController.health;
	}


	
	// Update is called once per frame
	void Update ()
	{
		// Following wins over the destination path, which wins over a standing attack.
		if(canFollow)
		FollowPlayer ();
		else if(canMove)
		ReachDestination ();
		else{
			if(startAttack && !healthController.dead)
			AttackStarted ();
		}

		// Runs alongside whichever mode ran above.
		if(startAttack && !healthController.dead)
		InterpolateHelicopter ();

		if(healthPivot != null)
			healthPivot.transform.localScale = new Vector3 (healthController.health/startingHealth, 1f, 1.52f);
	}

	void FollowPlayer ()
	{
		if (!agent.enabled || target.GetComponent <VehicleHealthScript> ().dead)
			return;

		float distanceMagnitude = Vector3.Distance (target.position, transform.position);

		// With defaults 4 and 15, a distance of 10 chases, 3 attacks and stops, and 20 does
		// nothing.
		if (distanceMagnitude > playerRange && distanceMagnitude < maxRange) {
			agent.SetDestination(target.position);
			agent.Resume ();
		} else if (distanceMagnitude <= playerRange) {
			AttackStarted();
			agent.Stop ();
		}
	}

	void ReachDestination ()
	{
		float distanceMagnitude = Vector3.Distance (transform.position, destination.position);

		// Within 1 unit the vehicle stops moving and switches to attacking for good.
		if (distanceMagnitude < 1f) {
			canMove = false;
			startAttack = true;
			transform.LookAt (target);

		} else {
			print ("pohanch");
			transform.LookAt (destination);
			transform.position = Vector3.MoveTowards (transform.position, destination.position, moveSpeed * Time.deltaTime);
		}
	}



	void AttackStarted ()
	{
		// canThrow allows one missile cycle at a time; between shots the attacking point turns
		// toward the target.
		if (canThrow) {
			HummerAttack ();
			canThrow = false;
		} 

		else {
			attackingPoint.rotation = Quaternion.Lerp (attackingPoint.rotation, Quaternion.LookRotation (target.position - attackingPoint.position), Time.deltaTime * 2.5f);
		}
	}


	void HummerAttack(){
		if(weaponIndicator != null)
		{
			weaponIndicator.SetActive(true);
		}

		StartCoroutine (WaitForGenerateMissile (timeToAttack));

	}
		
	/// <summary>
	/// With the default 2.1 s delay plus a 3 s cooldown, missiles fire at most about every 5.1
	/// seconds.
	/// </summary>
	IEnumerator WaitForGenerateMissile(float time){
		yield return new WaitForSeconds (time);
		GenerateMissile ();
		if(weaponIndicator != null)
		{
			weaponIndicator.SetActive(false);
		}
		yield return new WaitForSeconds (3f);
		canThrow = true;
	}

	void GenerateMissile ()
	{
		// The weapon object acts as a template; the clone takes its pose and is activated and made
		// physical.
		GameObject missile = Instantiate (weapon, weapon.transform.position, weapon.transform.rotation);

		missile.SetActive (true);

		missile.GetComponent <Rigidbody>().isKinematic = false;
		missile.GetComponent <Rigidbody>().AddRelativeForce(Vector3.forward * speed);
		missile.GetComponent <BoxCollider>().isTrigger = false;

	
		// Only Damage and Power carry meaning; hit, collider and ray are left empty.
		TPSA_Damage damage = new TPSA_Damage ();
		damage.hit = new UnityEngine.RaycastHit();
		damage.collider = null;
		damage.ray = new Ray();
		damage.Damage = damageAmt;
		damage.Power = 2f;

		missile.GetComponent <TPSA_PhysicsFireObject> ().DamageInformation = damage;

	}

	void InterpolateHelicopter ()
	{
		// Advancing 0.7 per second makes each leg last about 1.43 s. Past 1, the from and to
		// transforms themselves swap positions, so the motion ping-pongs.
		time += 0.7f * Time.deltaTime;
		transform.position = Vector3.Lerp (from.position, to.position, time);

		if (time > 1.0f) {
			Vector3 newPosition = from.position;
			from.position = to.position;
			to.position = newPosition;
			time = 0.0f;
		}
	}

	/// <summary>
	/// Ignored once dead; health may drop below zero, and reaching zero or less triggers Blast.
	/// </summary>
	public void CreateDamage(TPSA_Damage dmg)
	{
		if (healthController.dead)
			return;
		
		if (healthController.health > 0) {
			healthController.health -= dmg.Damage;
		}

		if(healthController.health <= 0){
			healthController.Blast ();
		}
	}

}
