/*
 * Gameplay tests build small scenes with the fixture's helpers, let simulated time pass in steps
 * and then check what the scripts did: positions, animator flags, health values, panels, and
 * whether objects are active or destroyed. Each test sets the fields a script reads, runs a
 * stretch of time and asserts. Most tests chain several such stages, each starting from the state
 * the last one left. Walk places a body on the x axis and lets one step pass, so zones set along
 * that axis see the player arrive or leave. Some tests also change statics such as PlayerPrefs
 * keys and Time.timeScale.
 */
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : SceneTest
{
	/// <summary>
	/// Moves the object to (x, 0, 0) and lets one 0.02-second step pass, so scripts and contact
	/// checks see the new place before the next assertion.
	/// </summary>
	static void Walk(Component player, float x)
	{
		player.transform.position = new Vector3(x, 0f, 0f);
		Run(0.02f);
	}

	[Fact]
	public void SoldierPatrolsPausesAtTheEndChasesAttacksAndStopsWhenThePlayerDies()
	{
		var player = Player(30f);
		var soldier = Soldier(Manager(), player, 0f);
		var waypoints = Obj("Waypoints");
		Obj("A", waypoints, -2f);
		Obj("B", waypoints, 2f);
		soldier.wayPointsMainObject = waypoints.transform;
		var anim = soldier.GetComponent<Animator>();
		Run(3f);
		float x = soldier.transform.position.x;
		// After three seconds the soldier stands between 1.4 and 1.6, short of B at x=2. The next
		// two checks need it to hold exactly this x with walk off, then to head back toward A at
		// x=−2.
		Assert.InRange(x, 1.4f, 1.6f);
		Run(2f);
		Assert.Equal(x, soldier.transform.position.x);
		Assert.False(anim.GetBool("walk"));
		Run(0.5f);
		Assert.True(soldier.transform.position.x < x && anim.GetBool("walk"));

		// Moving the player from x=30 to x=10 starts the chase. Walking it back to 30 restores
		// patrol, and returning it to 10 for three seconds brings the soldier close enough to
		// attack.
		player.transform.position = new Vector3(10f, 0f, 0f);
		Run(0.1f);
		Assert.True(anim.GetBool("run") && !soldier.canPatrol);
		Walk(player, 30f);
		Assert.True(soldier.canPatrol);
		Walk(player, 10f);
		Run(3f);
		Assert.True(soldier.startAttack && anim.GetBool("sword"));
		player.die = true;
		Run(0.1f);
		// Once the player is dead, the attack flags clear and the NavMeshAgent is stopped.
		Assert.True(!soldier.startAttack && !anim.GetBool("sword") && soldier.GetComponent<NavMeshAgent>().isStopped);
	}

	[Fact]
	public void SoldierFollowsOnlyASeenStandingPlayerInRangeOrOneThatAttackedIt()
	{
		var player = Player(10f);
		var soldier = Soldier(Manager(), player, 0f);
		player.IsCrouched = true;
		Run(0.5f);
		Assert.Equal(0f, soldier.transform.position.x);
		player.IsCrouched = false;
		// The wall's box is half of (1, 4, 1) around x=5, so it spans x 4.5 to 5.5 and y −2 to 2.
		// A ray from the soldier toward the player at x=10 meets the wall first, so the soldier
		// stays at x=0.
		Add<BoxCollider>("Wall", null, 5f).size = new Vector3(1f, 4f, 1f);
		Run(0.5f);
		Assert.Equal(0f, soldier.transform.position.x);

		Walk(player, 30f);
		// With the player out of sight at x=30, isAttacked alone is enough to make the soldier run
		// after it. One step after the flag clears, the soldier must stop where it is.
		soldier.isAttacked = true;
		Run(0.5f);
		Assert.True(soldier.transform.position.x > 1f && soldier.GetComponent<Animator>().GetBool("run"));
		soldier.isAttacked = false;
		Run(0.02f);
		float x = soldier.transform.position.x;
		Run(0.5f);
		Assert.Equal(x, soldier.transform.position.x);
	}

	[Fact]
	public void ShooterFiresEachShootingTimeAndDamagesThePlayerEachDamageTime()
	{
		var player = Player(3f);
		var soldier = Soldier(Manager(), player, 0f);
		soldier.GetComponent<AIAttack>().canShoot = true;
		var gun = soldier.gameObject.AddComponent<ShootingScript>();
		gun.rayOrigin = soldier.rayOrigin;
		gun.muzzlePoints = new[] { Obj("Muzzle", soldier.gameObject, 0f, 0.5f).transform };
		gun.muzzle = Obj("Flash", null, 100f);
		gun.Bullet = Obj("Bullet", null, 100f);
		gun.Bullet.AddComponent<Rigidbody>().useGravity = false;
		gun.damageAmt = 10f;
		gun.shootingTime = 0.5f;
		var anim = soldier.GetComponent<Animator>();
		Run(0.1f);
		Assert.True(anim.GetBool("shoot") && !anim.GetBool("sword"));
		anim.Play("shooting");
		// Counts only the soldier's direct children named Flash(Clone). Transform's enumerator
		// walks a copy of the child list, so nothing changes under the count.
		int Flashes() => soldier.transform.Cast<Transform>().Count(t => t.name == "Flash(Clone)");
		// After 0.6 s one shot has fired, health is still 100 and the bullet copy moves toward the
		// player at x=3. After 1.2 s a second flash has appeared and the first 10-point hit has
		// landed: 100 − 10 = 90.
		Run(0.6f);
		Assert.Equal(1, Flashes());
		Assert.Equal(100f, player.Health);
		Assert.True(GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody>().velocity.x > 0f);
		Run(0.6f);
		Assert.Equal(2, Flashes());
		Assert.Equal(90f, player.Health);
	}

	[Fact]
	public void BatonsHurtOnlyWhileTheirOwnerAttacksAndAKillEndsTheLevel()
	{
		var manager = Manager();
		var player = Player(0f);
		var soldier = Soldier(manager, player, 50f);
		// With the soldier's script disabled, only the startAttack flag set by the test decides
		// whether its baton hurts.
		soldier.enabled = false;
		GameObject enemyBaton = Baton("EnemyBaton", soldier.gameObject), playerBaton = Baton("PlayerBaton", player.gameObject);
		Health health = player.GetComponent<Health>(), enemy = soldier.GetComponent<Health>();
		var blood = health.bloodyScreenObj.GetComponent<Image>();
		Run(0.02f);
		Swing(enemyBaton, player);
		Assert.Equal(100f, player.Health);
		soldier.startAttack = true;
		Run(0.02f);
		Swing(enemyBaton, player);
		Assert.Equal(75f, player.Health);
		// The bar shows health as a fraction of 100: 75 / 100 = 0.75. The bloody screen image
		// stays on for less than the following second.
		Assert.Equal(0.75f, health.playerHealthBar.GetComponent<Slider>().value);
		Assert.True(blood.enabled);
		Run(1f);
		Assert.False(blood.enabled);

		// The player's baton does nothing until IsAttacking is set. After that, a single swing
		// kills the soldier, marks it as attacked, counts the kill and opens the level-complete
		// panel.
		Swing(playerBaton, soldier);
		Assert.Equal(100f, enemy.health);
		player.IsAttacking = true;
		Swing(playerBaton, soldier);
		Assert.True(enemy.die && soldier.isAttacked && enemy.GetComponent<Animator>().GetBool("die"));
		Assert.Equal(0f, enemy.healthBar.transform.localScale.x);
		Assert.True(manager.killCount == 1 && manager.levelCompletePanel.activeSelf);
		Run(4f);
		// A destroyed Unity object tests false. Four seconds after the kill, the soldier is gone.
		Assert.False(soldier);
	}

	[Fact]
	public void ArmedEnemyChasesBetweenItsRangesAndHaltsToReload()
	{
		var target = Obj("Target", null, 10f);
		var agent = Add<NavMeshAgent>("Armed");
		var anim = agent.gameObject.AddComponent<Animator>();
		agent.gameObject.AddComponent<ArmedEnemyShootingPoint>().target = target.transform;
		Run(0.1f);
		Assert.True(anim.GetBool("run") && !agent.isStopped);
		Run(2f);
		Assert.True(!anim.GetBool("run") && agent.isStopped);

		// Moving the target to x=18 sends it out of range again. While the reload state plays, the
		// agent must stay stopped at the same x; once idle plays, it runs after the target.
		target.transform.position = new Vector3(18f, 0f, 0f);
		anim.Play("reload");
		float x = agent.transform.position.x;
		Run(0.5f);
		Assert.True(agent.isStopped && agent.transform.position.x == x);
		anim.Play("idle");
		Run(0.5f);
		Assert.True(anim.GetBool("run") && agent.transform.position.x > x);
	}

	[Fact]
	public void GrenadierThrowsOnceAThrowAndStopsWhenEitherSideIsDead()
	{
		var target = Player(10f);
		var grenadier = Obj("Grenadier");
		var anim = grenadier.AddComponent<Animator>();
		var health = grenadier.AddComponent<Health>();
		var thrower = grenadier.AddComponent<ThrowGrenade>();
		thrower.target = target.transform;
		thrower.spawnPoint = Obj("Hand", grenadier, 0f, 2f).transform;
		thrower.animName = "throw";
		// The grenade template waits inactive at y=50 as a kinematic trigger. The assertions below
		// check that the thrown copy is neither kinematic nor a trigger, and that it carries 30
		// damage.
		thrower.weapon = Obj("Grenade", null, 0f, 50f, false);
		thrower.weapon.AddComponent<Rigidbody>().isKinematic = true;
		thrower.weapon.AddComponent<BoxCollider>().isTrigger = true;
		thrower.weapon.AddComponent<TPSA_PhysicsFireObject>();
		Run(0.1f);
		Assert.True(anim.GetBool("throw"));

		// Each throw is staged as one frame of idle_crouch followed by the throwing state. The
		// grenade appears between 2 and 2.2 seconds into that state.
		anim.Play("idle_crouch");
		Run(0.02f);
		anim.Play("throw_grenade");
		Run(2f);
		Assert.False(GameObject.Find("Grenade(Clone)"));
		Run(0.2f);
		var grenade = GameObject.Find("Grenade(Clone)");
		Assert.True(!grenade.GetComponent<Rigidbody>().isKinematic && !grenade.GetComponent<BoxCollider>().isTrigger);
		Assert.Equal(30f, grenade.GetComponent<TPSA_PhysicsFireObject>().DamageInformation.Damage);
		Destroy(grenade);
		// With the first grenade destroyed, 2.2 more seconds in the same state spawn no second
		// one: one grenade per throw.
		Run(2.2f);
		Assert.False(GameObject.Find("Grenade(Clone)"));

		thrower.animName = "launch";
		anim.Play("idle_crouch");
		Run(0.02f);
		anim.Play("launch_rocket");
		Run(2.2f);
		Assert.Equal("EnemyMissile", GameObject.Find("Grenade(Clone)").tag);
		Run(3f);
		Assert.False(GameObject.Find("Grenade(Clone)"));

		// Two cases must block a new launch: a running animator, and a dead target after 100
		// damage to the player's ApplyDamage.
		anim.SetBool("run", true);
		Run(0.02f);
		Assert.False(anim.GetBool("launch"));
		anim.SetBool("run", false);
		target.GetComponent<ApplyDamage>().CreateDamage(new TPSA_Damage { Damage = 100f });
		Run(0.02f);
		Assert.False(anim.GetBool("launch"));
		thrower.ReceiveDamage(new TPSA_Damage { Damage = 30f });
		// Damage received by the thrower reaches the Health component on the same object: 100 − 30
		// = 70.
		Assert.Equal(70f, health.health);
	}

	static VehicleAttackWithFollow Vehicle(ScriptManager manager, Transform target)
	{
		// Builds an enemy vehicle. Its missile template waits inactive at y=50 as a kinematic
		// trigger, its weapon indicator starts off, and its explosion effect sits at y=−50. The
		// tests read these to tell when a shot is readied, fired and blown up.
		var health = Add<VehicleHealthScript>("Hummer");
		health.isPlayer = false;
		health.GM = manager.gameObject;
		health.explosionFx = Obj("Fx", null, 0f, -50f);
		var vehicle = health.gameObject.AddComponent<VehicleAttackWithFollow>();
		vehicle.target = target;
		vehicle.attackingPoint = Obj("Turret", health.gameObject).transform;
		vehicle.healthPivot = Obj("Bar", health.gameObject);
		vehicle.weaponIndicator = Obj("Indicator", health.gameObject, active: false);
		vehicle.weapon = Obj("Missile", null, 0f, 50f, false);
		vehicle.weapon.AddComponent<Rigidbody>().isKinematic = true;
		vehicle.weapon.AddComponent<BoxCollider>().isTrigger = true;
		vehicle.weapon.AddComponent<TPSA_PhysicsFireObject>();
		return vehicle;
	}

	[Fact]
	public void EnemyVehicleFollowsOrDrivesToItsDestinationFiresSweepsAndBlastsIntoAKill()
	{
		var manager = Manager();
		var player = Add<VehicleHealthScript>("PlayerVehicle", null, 10f);
		player.GM = manager.gameObject;
		player.explosionFx = Obj("Fx", null, 0f, -50f);
		var vehicle = Vehicle(manager, player.transform);
		vehicle.gameObject.AddComponent<NavMeshAgent>();
		Run(0.5f);
		// Following the player at x=10, the vehicle passes x=1 within half a second. Its indicator
		// is on by two seconds, and a missile is fired by 4.2 seconds, with the indicator off
		// again.
		Assert.True(vehicle.transform.position.x > 1f);
		Run(1.5f);
		Assert.True(vehicle.weaponIndicator.activeSelf);
		Run(2.2f);
		var missile = GameObject.Find("Missile(Clone)");
		Assert.True(!missile.GetComponent<Rigidbody>().isKinematic && !vehicle.weaponIndicator.activeSelf);
		Assert.Equal(15f, missile.GetComponent<TPSA_PhysicsFireObject>().DamageInformation.Damage);
		Destroy(missile);
		// A second missile appears within five seconds of the first being destroyed.
		Run(5f);
		Assert.True(GameObject.Find("Missile(Clone)"));

		vehicle.CreateDamage(new TPSA_Damage { Damage = 60f });
		Run(0.02f);
		// 60 of 100 health gone leaves the bar at 0.4, to three decimals.
		Assert.Equal(0.4f, vehicle.healthPivot.transform.localScale.x, 3);
		// 50 more damage makes 110 in total, past the 100 the vehicle had. It dies, the kill is
		// counted, the explosion copy is parented to it and its agent is switched off. Within the
		// following 4.1 seconds it is destroyed.
		vehicle.CreateDamage(new TPSA_Damage { Damage = 50f });
		var health = vehicle.GetComponent<VehicleHealthScript>();
		Assert.True(health.dead && manager.killCount == 1 && manager.levelCompletePanel.activeSelf);
		Assert.True(vehicle.transform.Cast<Transform>().Any(t => t.name == "Fx(Clone)") && !vehicle.GetComponent<NavMeshAgent>().enabled);
		Run(4.1f);
		Assert.False(vehicle);

		player.Blast();
		Assert.True(manager.levelFailedPanel.activeSelf);

		vehicle = Vehicle(manager, player.transform);
		vehicle.canFollow = false;
		vehicle.weapon.name = "Rocket";
		vehicle.destination = Obj("Destination", null, 6f).transform;
		vehicle.from = Obj("From", null, 6f).transform;
		vehicle.to = Obj("To", null, 6f, 6f).transform;
		Run(1f);
		// With following off, the vehicle drives toward the destination at x=6 and is halfway
		// there, x=3, after one second.
		Assert.Equal(3f, vehicle.transform.position.x, 1);
		Run(2f);
		Assert.InRange(vehicle.transform.position.y, 1f, 6f);
		Assert.True(vehicle.weaponIndicator.activeSelf);
		Run(1.2f);
		// By now the from point has been carried up to y=6, the height of the to point, which is
		// the sweep.
		Assert.Equal(6f, vehicle.from.position.y);

		vehicle.tag = "house";
		// Tagged house, the vehicle takes 100 damage but spawns no rocket and keeps its height for
		// ten seconds.
		vehicle.CreateDamage(new TPSA_Damage { Damage = 100f });
		Destroy(GameObject.Find("Rocket(Clone)"));
		float at = vehicle.transform.position.y;
		Run(10f);
		Assert.True(vehicle && !GameObject.Find("Rocket(Clone)") && vehicle.transform.position.y == at);
	}

	[Fact]
	public void VehicleAndHelicopterEnterOnTime()
	{
		var activation = Add<VehicleActivation>("Activation");
		activation.Vehicle = Obj("Tank", active: false);
		activation.time = 2f;
		var entrance = Add<HelicopterEntrance>("Entrance");
		entrance.helicopter = Obj("Helicopter", entrance.gameObject, active: false);
		entrance.start = Obj("Start", null, 0f, 10f).transform;
		entrance.destination = Obj("Drop", null, 12f, 10f).transform;
		entrance.spawnPoint = Obj("SpawnPoint", null, 12f).transform;
		entrance.objToGenerate = Obj("Unit", active: false);
		entrance.objToGenerate.AddComponent<Animator>();
		entrance.objToGenerate.AddComponent<NavMeshAgent>();
		entrance.rope = Obj("Rope", null, 12f, 5f, false);
		Run(1.9f);
		// Activation time is 2, so the tank is still off at 1.9 s and on at 2.1 s.
		Assert.False(activation.Vehicle.activeSelf);
		Run(0.2f);
		Assert.True(activation.Vehicle.activeSelf);

		// Counting from the start of the test, the helicopter is still off at 24.9 s and on at
		// 25.1 s. By then it has left its start at x=0 toward the drop at x=12, reaching between
		// 0.1 and 1.
		Run(22.8f);
		Assert.False(entrance.helicopter.activeSelf);
		Run(0.2f);
		Assert.True(entrance.helicopter.activeSelf);
		Assert.InRange(entrance.helicopter.transform.position.x, 0.1f, 1f);
		Run(2.1f);
		var unit = GameObject.Find("Unit(Clone)");
		Assert.True(unit.GetComponent<Animator>().GetBool("rope") && entrance.rope.activeSelf);
		// About 2.1 seconds after the rope drop starts, the rope is back under the helicopter and
		// the unit's agent is off. In the next 2.2 seconds the entrance object is destroyed, while
		// the spawned unit survives it.
		Run(2.1f);
		Assert.True(entrance.rope.transform.parent == entrance.helicopter.transform && !unit.GetComponent<NavMeshAgent>().enabled);
		Run(2.2f);
		Assert.True(entrance == null && unit);
	}

	[Fact]
	public void TrainShuttlesWithTenSecondStopsAndRotatorSpins()
	{
		var train = Add<TrainMovement>("Train");
		train.dest1 = Obj("Station1", null, 8f).transform;
		train.dest2 = Obj("Station2").transform;
		var rotator = Add<RotatorMovement>("Fan");
		rotator.speed = 90f;
		Run(1f);
		// One second in, the train is at x=4, halfway to the station at x=8. The fan has turned 90
		// degrees about z, its speed times one second.
		Assert.Equal(4f, train.transform.position.x, 1);
		Assert.Equal(90f, rotator.transform.localEulerAngles.z, 0);
		Run(1f);
		float x = train.transform.position.x;
		// At two seconds the train holds short of the station, between 7.4 and 7.5. It must keep
		// that x for the next 9.5 seconds and be more than a unit back toward x=0 one second
		// later.
		Assert.InRange(x, 7.4f, 7.5f);
		Run(9.5f);
		Assert.Equal(x, train.transform.position.x);
		Run(1f);
		Assert.True(train.transform.position.x < x - 1f);
	}

	[Fact]
	public void StagWalksItsSplineRunsWhenHitAndDies()
	{
		var stag = Obj("Stag");
		var spline = stag.AddComponent<splineMove>();
		spline.enabled = false;
		spline.pathContainer = Obj("Path").transform;
		Obj("Point", spline.pathContainer.gameObject, 10f);
		var anim = Add<Animation>("Body", stag);
		var animal = anim.gameObject.AddComponent<AnimalController>();
		animal.canPatrol = true;
		animal.walkSpeed = 1f;
		animal.runSpeed = 5f;
		animal.counter = 2;
		animal.finalPoint = Obj("FinalPoint", active: false);
		Run(1f);
		Assert.True(spline.enabled && anim.IsPlaying("walk"));
		// Walking at walkSpeed 1 for one second takes the stag from x=0 to x=1 along its spline.
		Assert.Equal(1f, stag.transform.position.x, 1);

		animal.CreateDamage(new TPSA_Damage { Damage = 40f });
		Assert.True(anim.IsPlaying("run") && animal.startRun);
		Run(0.2f);
		// Running at runSpeed 5 for 0.2 seconds adds 1 to x=1, giving 2.
		Assert.Equal(2f, stag.transform.position.x, 1);
		// 40 + 60 = 100 damage in all kills the stag. It stands still for 1.9 seconds and is
		// destroyed within the next 0.2.
		animal.CreateDamage(new TPSA_Damage { Damage = 60f });
		Assert.True(anim.IsPlaying("death") && animal.finalPoint.activeSelf);
		float x = stag.transform.position.x;
		Run(1.9f);
		Assert.Equal(x, stag.transform.position.x);
		Run(0.2f);
		Assert.False(stag);
	}

	[Fact]
	public void CompanionRunsAfterThePlayerAndStopsNearIt()
	{
		var player = Obj("Player", null, 10f);
		var agent = Add<NavMeshAgent>("Ape");
		var anim = agent.gameObject.AddComponent<Animator>();
		agent.gameObject.AddComponent<OtherApeFollow>().player = player.transform;
		Run(0.1f);
		Assert.True(anim.GetBool("run") && !agent.isStopped);
		Run(3f);
		Assert.True(!anim.GetBool("run") && agent.isStopped);
		// The companion halts about two units short of the player at x=10.
		Assert.InRange(agent.transform.position.x, 7.9f, 8.1f);
	}

	static PickUpItem Medkit(float x, int amount)
	{
		// A pickup zone holding a health amount. The AudioSource and MeshRenderer are added so the
		// test can see a pickup: the sound plays and the mesh is hidden.
		var medkit = Zone("Medkit", x).gameObject.AddComponent<PickUpItem>();
		medkit.itemName = "health";
		medkit.IncAmount = amount;
		medkit.gameObject.AddComponent<AudioSource>();
		medkit.gameObject.AddComponent<MeshRenderer>();
		return medkit;
	}

	[Fact]
	public void HealthPickupHealsThePlayerOnceUpToItsAmountOrAHundred()
	{
		var player = Player(20f);
		var damage = player.GetComponent<ApplyDamage>();
		Run(0.02f);
		damage.CreateDamage(new TPSA_Damage { Damage = 50f });
		PickUpItem small = Medkit(0f, 3), large = Medkit(40f, 30);
		Walk(player, 40f);
		Assert.True(large.GetComponent<AudioSource>().isPlaying && !large.GetComponent<MeshRenderer>().enabled);
		Run(1f);
		// 100 − 50 = 50 left, plus the large kit's 30, makes 80. Leaving and coming back adds
		// nothing, because each kit heals once.
		Assert.Equal(80f, player.Health);
		Walk(player, 20f);
		Walk(player, 40f);
		Run(1f);
		Assert.Equal(80f, player.Health);
		damage.CreateDamage(new TPSA_Damage { Damage = 25f });
		// 80 − 25 = 55, shown as 0.55 on the bar.
		Assert.Equal(0.55f, damage.healthBar.value, 3);

		player.Health = 98f;
		Walk(player, 0f);
		Run(0.2f);
		// 98 + 3 would be 101; the cap holds health at 100. Within five more seconds both kits are
		// destroyed.
		Assert.Equal(100f, player.Health);
		Run(5f);
		Assert.True(small == null && large == null);
	}

	static InteractScript Interact(string name, float x, PickUpItems button, ScriptManager manager)
	{
		// An interaction zone at x that acts on its own object and shares one button and one
		// manager with the other zones.
		var interact = Zone(name, x).gameObject.AddComponent<InteractScript>();
		interact.btnInteract = button.gameObject;
		interact.objectToInteract = interact.gameObject;
		interact.Gm = manager.gameObject;
		return interact;
	}

	[Fact]
	public void KeyUnlocksTheDoorThatAsksForItAndOpenDoorsLetOutWhatIsBehind()
	{
		var player = Player(20f);
		var manager = Manager();
		var button = Add<PickUpItems>("Interact");
		button.gameObject.SetActive(false);
		InteractScript door = Interact("Door", 0f, button, manager), key = Interact("Key", 10f, button, manager);
		door.isDoor = true;
		door.desc = Obj("Description", active: false);
		var hint = Add<Text>("Hint", door.desc);
		key.lockedDoor = door.gameObject;
		Walk(player, 0f);
		// Without the key, the locked door at x=0 shows its description and keeps the button
		// hidden. The description is gone within three seconds.
		Assert.True(door.desc.activeSelf && !button.gameObject.activeSelf);
		Assert.Equal("Find a key to unlock this door.", hint.text);
		Run(3f);
		Assert.False(door.desc.activeSelf);

		Walk(player, 20f);
		Walk(player, 10f);
		Assert.True(button.gameObject.activeSelf && button.objectToPick == key.gameObject && button.door == door.gameObject);
		Walk(player, 20f);
		Assert.False(button.gameObject.activeSelf);
		InteractScript cage = Interact("Cage", -10f, button, manager), gate = Interact("Gate", 30f, button, manager), shed = Interact("Shed", 40f, button, manager);
		cage.isDoor = gate.isDoor = shed.isDoor = true;
		cage.isDoorLocked = shed.isDoorLocked = false;
		cage.objectToTakeOut = Obj("Brother", active: false);
		// The unlocked shed opens without a key and leaves door.isKey unset.
		Walk(player, 40f);
		button.PickUp();
		Assert.True(!shed.gameObject.activeSelf && !door.isKey);
		// The player passes the cage before reaching the key, yet PickUp takes only the key. The
		// cage's brother stays hidden, and the door now has its key.
		Walk(player, -10f);
		Walk(player, 20f);
		Walk(player, 10f);
		button.PickUp();
		Assert.True(!key.gameObject.activeSelf && door.isKey && !button.gameObject.activeSelf && !cage.objectToTakeOut.activeSelf);

		Walk(player, 20f);
		Walk(player, 0f);
		Assert.True(button.gameObject.activeSelf && button.objectToPick == door.gameObject);
		button.PickUp();
		Assert.False(door.gameObject.activeSelf);

		Walk(player, -10f);
		button.PickUp();
		Assert.True(!cage.gameObject.activeSelf && cage.objectToTakeOut.activeSelf);

		// With level 2 in PlayerPrefs, the locked gate, which has no key, offers the button as
		// soon as the player arrives.
		PlayerPrefs.SetInt("level", 2);
		Walk(player, 30f);
		Assert.True(button.gameObject.activeSelf && button.objectToPick == gate.gameObject);
	}

	[Fact]
	public void HorseTouchSwapsThePlayerThingsForTheHorseCameras()
	{
		var manager = Manager();
		manager.playerThings = new[] { Obj("Controls"), Obj("PlayerCamera") };
		var horse = Zone("Horse", 0f).gameObject.AddComponent<HorsePickUp>();
		horse.GM = manager.gameObject;
		horse.horseCams = new[] { Obj("HorseCamera", active: false) };
		var player = Player(10f);
		Walk(player, 0f);
		// Touching the horse turns both of the manager's player objects off and the horse camera
		// on.
		Assert.True(!manager.playerThings[0].activeSelf && !manager.playerThings[1].activeSelf && horse.horseCams[0].activeSelf);
	}

	[Fact]
	public void FiveBatonHitsFellTheTreeAndLeaveALog()
	{
		var tree = Add<TreeCutting>("Tree");
		tree.gameObject.AddComponent<BoxCollider>();
		tree.GetComponent<TweenRotation>().enabled = false;
		tree.log = Obj("Log", active: false);
		tree.finalPoint = Obj("FinalPoint", active: false);
		tree.counter = 2;
		var baton = Baton("PlayerBaton", Obj("Player", null, 5f));
		for (int i = 0; i < 4; i++)
			Swing(baton, tree);
		// Four hits leave the tree standing, and the fifth starts its fall. The log appears and
		// the tree is destroyed within the next two seconds.
		Assert.False(tree.GetComponent<TweenRotation>().enabled);
		Swing(baton, tree);
		Assert.True(tree.GetComponent<TweenRotation>().enabled && tree.finalPoint.activeSelf && !tree.log.activeSelf);
		Run(2f);
		Assert.True(tree.log.activeSelf && tree == null);
	}

	static TakeDownTrigger TakeDownZone(out TPSA_PlayerController player, out FollowPlayer police)
	{
		var manager = Manager();
		player = Player(20f);
		police = Soldier(manager, player, 60f);
		var button = Add<Image>("TackleButton");
		button.gameObject.AddComponent<TakeDownAttack>();
		button.gameObject.SetActive(false);
		var zone = Zone("TakeDownZone", 0f).gameObject.AddComponent<TakeDownTrigger>();
		zone.btnTackle = button.gameObject;
		zone.currentObject = Obj("Gate", active: false);
		zone.player = player.transform;
		zone.police = police.transform;
		zone.nearPos = Obj("NearPos", null, 58f).transform;
		return zone;
	}

	[Fact]
	public void CrouchedPlayerTakesTheGuardDownFromTheTackleButtonOrTheZone()
	{
		var zone = TakeDownZone(out TPSA_PlayerController player, out FollowPlayer police);
		var tackle = zone.btnTackle.GetComponent<TakeDownAttack>();
		var next = Zone("Zone2", 40f).gameObject.AddComponent<TakeDownTrigger>();
		next.btnTackle = zone.btnTackle;
		next.player = player.transform;
		// Standing in the zone offers no tackle. Crouching there shows the button and points it at
		// this zone and this guard.
		Walk(player, 0f);
		Assert.False(zone.btnTackle.activeSelf);
		Walk(player, 20f);
		player.IsCrouched = true;
		Walk(player, 0f);
		Assert.True(zone.btnTackle.activeSelf && tackle.triggerObject == zone && tackle.police == police.transform);
		Walk(player, 20f);
		Assert.False(zone.btnTackle.activeSelf);
		Walk(player, 0f);

		tackle.TackleAttack();
		Assert.True(!tackle.GetComponent<Image>().enabled && !police.enabled && zone.isTriggered && police.GetComponent<CapsuleCollider>().isTrigger);
		// The tackle button moves the player to nearPos, x=58, next to the guard at x=60.
		Assert.Equal(58f, player.transform.position.x);
		Assert.True(player.GetComponent<Animator>().GetBool("tackle") && police.GetComponent<Animator>().GetBool("tackled"));
		// About 5.1 seconds after the tackle, the guard is dead, the button is back and the gate
		// is still off. Three seconds later, the gate is on and the zone is destroyed.
		Run(5.1f);
		Assert.True(police.GetComponent<Health>().die && zone.btnTackle.activeSelf && !zone.currentObject.activeSelf);
		Run(3f);
		Assert.True(zone.currentObject.activeSelf && zone == null);
		Walk(player, 40f);
		Assert.True(tackle.GetComponent<Image>().enabled);

		zone = TakeDownZone(out player, out police);
		zone.btnTackle.SetActive(true);
		zone.TackleAttack();
		Assert.True(!zone.btnTackle.activeSelf && !police.enabled && zone.isTriggered && police.GetComponent<CapsuleCollider>().isTrigger);
		// Tackling from the zone leaves the player at x=20 and only turns it toward the guard at
		// x=60, so forward.x is 1.
		Assert.Equal(20f, player.transform.position.x);
		Assert.Equal(1f, player.transform.forward.x, 3);
		Run(5.1f);
		Assert.True(police.GetComponent<Health>().die && zone);
		Run(3f);
		// A destroyed object compares equal to null but its fields can still be read, so
		// currentObject is checked after the zone is gone; here the gate stays off.
		Assert.True(zone == null && !zone.currentObject.activeSelf);
	}

	static ArmyKillingCutScene ArmyCutScene()
	{
		// Builds the cut scene with its manager switched off and its enemy generator inactive,
		// while the objectives and controls start on.
		var cut = Add<ArmyKillingCutScene>("CutScene");
		cut.GM = Manager().gameObject;
		cut.GM.SetActive(false);
		cut.objContainer = Obj("Objectives");
		cut.cutSceneObj = cut.gameObject;
		cut.lilApe = Add<Animator>("LilApe").gameObject;
		cut.enemyGen = Obj("EnemyGenerator", active: false);
		cut.playerThings = new[] { Obj("Controls") };
		return cut;
	}

	[Fact]
	public void ArmyCutScenePlaysOnLevelEightOnly()
	{
		// Time.timeScale is static, so the 0 set here is what both cut scenes find when they
		// start.
		Time.timeScale = 0f;
		var other = ArmyCutScene();
		Run(0.02f);
		Assert.True(other.objContainer.activeSelf && other.playerThings[0].activeSelf && Time.timeScale == 0f);

		// On level 8 the cut scene hides the objectives and controls and sets the time scale to 1.
		// About 3.5 seconds later it restores them, turns the enemy generator on, sets the scale
		// back to 0 and is destroyed.
		PlayerPrefs.SetInt("level", 8);
		var cut = ArmyCutScene();
		Run(0.02f);
		Assert.True(!cut.objContainer.activeSelf && !cut.playerThings[0].activeSelf && Time.timeScale == 1f);
		Run(1f);
		Assert.True(cut.lilApe.GetComponent<Animator>().GetBool("die"));
		Run(2.5f);
		Assert.True(cut.objContainer.activeSelf && cut.playerThings[0].activeSelf && cut.enemyGen.activeSelf);
		Assert.True(Time.timeScale == 0f && cut == null);
	}

	[Fact]
	public void TankCutSceneBlowsTheDoorAndCompletesTheLevel()
	{
		var manager = Manager();
		manager.playerThings = new[] { Obj("Controls") };
		var cut = Add<TankDestroyCutScene>("CutScene");
		cut.GM = manager.gameObject;
		var ape = Add<Rigidbody>("Ape");
		// With gravity off, the Rigidbody's velocity holds only what the cut scene gives it, so
		// the checks for 10 and 20 are not pulled down by −9.81 per second.
		ape.useGravity = false;
		cut.Ape = ape.gameObject;
		var anim = cut.Ape.AddComponent<Animator>();
		cut.door = Obj("Door", null, 20f);
		cut.explosive = Obj("Explosion", null, 0f, -50f);
		cut.bomb = Obj("Bomb");
		Run(0.02f);
		Assert.True(Time.timeScale == 0.5f && !manager.playerThings[0].activeSelf && !manager.gameUIContainer.activeSelf && anim.GetBool("run"));
		Run(1.5f);
		Assert.True(ape.velocity.z == 10f && ape.velocity.y == 10f);
		Run(4f);
		Assert.Equal(1f, Time.timeScale);
		Run(2f);
		Assert.Equal(Quaternion.Euler(24, 90, 180), cut.door.transform.localRotation);
		Run(2f);
		Assert.False(cut.bomb.activeSelf);
		Run(4.5f);
		// The ape moves at z=20 with root motion off, yet the level is not complete until the
		// explosion copy appears at the door's x=20.
		Assert.True(ape.velocity.z == 20f && !anim.applyRootMotion && !manager.levelCompletePanel.activeSelf);
		Run(1.6f);
		Assert.Equal(20f, GameObject.Find("Explosion(Clone)").transform.position.x);
		Assert.True(manager.levelCompletePanel.activeSelf);
	}

	[Fact]
	public void PointerFollowsTheFirstDestinationLeftAndHidesWhenNoneIs()
	{
		var manager = Manager();
		var pointer = Add<FollowTarget>("Pointer");
		var arrow = Obj("Arrow", pointer.gameObject, active: false);
		pointer.GameManager = manager.gameObject;
		pointer.destinationLight = Obj("Light", active: false);
		// With no destinations yet, one step must run without an exception in the captured output.
		Assert.DoesNotContain("Exception", Log(() => Run(0.02f)));
		GameObject first = Obj("Destination1", null, 10f), second = Obj("Destination2", null, -10f);
		manager.destinations.AddRange(new[] { first.transform, second.transform });
		Run(0.02f);
		Assert.True(arrow.activeSelf && pointer.destinationLight.activeSelf && pointer.Target == first.transform);
		Assert.Equal(10f, pointer.destinationLight.transform.position.x);
		// The pointer aims at the first destination, x=10, so forward.x is 1. Deactivating that
		// destination hides the light.
		Assert.Equal(1f, pointer.transform.forward.x, 3);
		first.SetActive(false);
		Run(0.02f);
		Assert.False(pointer.destinationLight.activeSelf);

		Destroy(first);
		Run(0.04f);
		// After the first destination is destroyed, the list shrinks to one and the pointer turns
		// to x=−10, so forward.x is −1. With both destroyed, the list is empty and the arrow is
		// hidden.
		Assert.True(manager.destinations.Count == 1 && pointer.Target == second.transform);
		Assert.Equal(-1f, pointer.transform.forward.x, 3);
		Destroy(second);
		Run(0.04f);
		Assert.True(manager.destinations.Count == 0 && !arrow.activeSelf);
	}

	[Fact]
	public void CamerasLerpThroughTheirPointsAndTurnAboutTheTarget()
	{
		var lerp = Add<LerpCamera>("CutSceneCamera");
		lerp.lerpPoints = new[] { Obj("Point1", null, 0f, 5f).transform, Obj("Point2", null, 5f, 5f).transform };
		lerp.speed = 10f;
		Run(0.3f);
		// Starting from the origin toward Point1 at height 5, the camera is at about y=3 after 0.3
		// seconds. It ends within half a unit of Point2 and then stays there.
		Assert.Equal(3f, lerp.transform.position.y, 1);
		Run(1.5f);
		Vector3 end = lerp.transform.position;
		Assert.True(Vector3.Distance(end, lerp.lerpPoints[1].position) < 0.5f);
		Run(0.5f);
		Assert.Equal(end, lerp.transform.position);

		var target = Obj("Target");
		var follow = Add<SmoothFollow>("FollowCamera");
		follow.target = target.transform;
		follow.gameObject.AddComponent<RotateCameraEffect>();
		Run(4.1f);
		Assert.Equal(170f, follow.angle);
		Run(3f);
		// The expected place is the offset (0, 5, −10) turned 170 degrees about y, around the
		// target at the origin. The camera's forward must point back along that offset, toward the
		// target.
		Vector3 wanted = Quaternion.Euler(0f, 170f, 0f) * new Vector3(0f, 5f, -10f);
		Assert.True(Vector3.Distance(follow.transform.position, wanted) < 0.1f);
		Assert.True(Vector3.Distance(follow.transform.forward, -wanted.normalized) < 0.01f);
	}

	[Fact]
	public void PainFadesFromBlackAndBriefingTypesLetterByLetter()
	{
		var fade = Add<PainFade>("PainFade");
		var gui = fade.GetComponent<GUITexture>();
		Run(1f);
		// The fade is half done one second in, with alpha between 0.45 and 0.55. By 2.1 seconds
		// the object is off and its texture cleared.
		Assert.InRange(gui.color.a, 0.45f, 0.55f);
		Run(1.1f);
		Assert.True(!fade.gameObject.activeSelf && gui.texture == null);

		var text = Add<Text>("Briefing");
		text.gameObject.AddComponent<AnimateText>();
		Run(0.08f);
		// After 0.08 seconds only the first letter is shown; ten seconds later the whole briefing
		// is there.
		Assert.Equal("L", text.text);
		Run(10f);
		Assert.StartsWith("Listen Jordan", text.text);
		Assert.EndsWith("flying colors", text.text);
	}

	[Fact]
	public void SearchlightSpotsThePlayerAgainOnlyAfterFourSeconds()
	{
		var light = Zone("Searchlight", 0f).gameObject.AddComponent<AimLightTriggered>();
		GameObject player = Obj("PlayerRoot", null, 20f), remy = Obj("RemyRoot", null, 30f);
		player.tag = remy.tag = "Player";
		Obj("Arm", player).AddComponent<BoxCollider>();
		Obj("Player Remy", remy).AddComponent<BoxCollider>();
		// Both roots carry the Player tag, but RemyRoot's entry leaves isTriggered false, while
		// PlayerRoot's entry sets it.
		Walk(remy.transform, 0f);
		Assert.False(light.isTriggered);
		Walk(player.transform, 0f);
		Assert.True(light.isTriggered);
		light.isTriggered = false;
		// A new entry within four seconds of a sighting is ignored. After Run(4f), an entry counts
		// again.
		Walk(player.transform, 20f);
		Walk(player.transform, 0f);
		Assert.False(light.isTriggered);
		Run(4f);
		Walk(player.transform, 20f);
		Walk(player.transform, 0f);
		Assert.True(light.isTriggered);
	}

	[Fact]
	public void MineDamagesEverythingInItsBlastAndGoes()
	{
		var manager = Manager();
		var player = Player(100f);
		FollowPlayer near = Soldier(manager, player, 3f), far = Soldier(manager, player, 20f);
		Run(0.02f);
		var mine = Obj("Mine");
		mine.AddComponent<TPSA_PhysicsFireObject>();
		mine.AddComponent<MineExploder>();
		Run(0.02f);
		// The soldier at x=3 is inside the blast: it loses 50 of 100 health and is marked as
		// attacked, and the mine is destroyed. The soldier at x=20 keeps its 100.
		Assert.Equal(50f, near.GetComponent<Health>().health);
		Assert.True(near.isAttacked && mine == null);
		Assert.Equal(100f, far.GetComponent<Health>().health);
	}
}
