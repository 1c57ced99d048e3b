/*
 * Gives each test a fresh Test scene, empty PlayerPrefs, normal time and a zeroed static splash
 * counter, then supplies small builders for game objects and components. Run steps the simulated
 * player loop by a number of seconds, so timed behavior is checked by running just short of and
 * just past a deadline. Manager, Player and Soldier wire up the references those scripts need.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as in Unity: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene and builds the objects that its scene would hold.
public abstract class SceneTest
{
	/// <summary>
	/// LoadScene takes effect on the next frame, so one frame is run before the prefs and statics
	/// are reset and the test builds anything.
	/// </summary>
	protected SceneTest()
	{
		SceneManager.LoadScene("Test");
		PlayerLoop.Run(0.02f);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		// The splash counter is static and would otherwise carry over from an earlier test.
		LoadingTimer.iterator = 0;
	}

	protected static void Run(float seconds) => PlayerLoop.Run(seconds);

	protected static void Destroy(UnityEngine.Object obj) => UnityEngine.Object.Destroy(obj);

	/// <summary>
	/// The parent check uses Unity's object truth test, so a null parent leaves the object at the
	/// root; the position is set after parenting, so x and y are relative to the parent.
	/// </summary>
	protected static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true)
	{
		var g = new GameObject(name);
		if (parent)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0f);
		g.SetActive(active);
		return g;
	}

	protected static T Add<T>(string name, GameObject parent = null, float x = 0f) where T : Component => Obj(name, parent, x).AddComponent<T>();

	protected static BoxCollider Zone(string name, float x)
	{
		var zone = Add<BoxCollider>(name, null, x);
		zone.isTrigger = true;
		return zone;
	}

	// A baton held out of reach below its owner; Swing puts it on a target for one frame.
	protected static GameObject Baton(string tag, GameObject owner)
	{
		GameObject baton = Obj(tag, owner, 0f, -5f);
		baton.tag = tag;
		var box = baton.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = Vector3.one * 0.2f;
		return baton;
	}

	protected static void Swing(GameObject baton, Component target)
	{
		baton.transform.position = target.transform.position;
		Run(0.02f);
		// Moving the baton back and stepping one more frame ends the contact before the next
		// swing.
		baton.transform.localPosition = new Vector3(0f, -5f, 0f);
		Run(0.02f);
	}

	// What the game printed (its own print lines and the ad service's calls) while action ran.
	protected static string Log(Action action)
	{
		// Console output is redirected only while action runs, and then the previous writer is put
		// back.
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		action();
		Console.SetOut(console);
		return log.ToString();
	}

	protected static ScriptManager Manager()
	{
		var manager = Add<ScriptManager>("GameManager");
		manager.gameObject.AddComponent<AudioSource>();
		manager.gameUIContainer = Obj("HUD");
		manager.levelCompletePanel = Obj("LevelComplete", active: false);
		manager.levelFailedPanel = Obj("LevelFailed", active: false);
		manager.totalKillCount = 1;
		return manager;
	}

	protected static TPSA_PlayerController Player(float x)
	{
		var player = Add<TPSA_PlayerController>("Player", null, x);
		player.tag = "Player";
		player.gameObject.AddComponent<CapsuleCollider>();
		player.gameObject.AddComponent<Animator>();
		var health = player.gameObject.AddComponent<Health>();
		// Health needs its bar and bloody-screen objects, and ApplyDamage is pointed back at this
		// player.
		health.playerHealthBar = Add<Slider>("PlayerHealthBar").gameObject;
		health.bloodyScreenObj = Add<Image>("BloodyScreen").gameObject;
		player.gameObject.AddComponent<ApplyDamage>().pController = player;
		return player;
	}

	protected static FollowPlayer Soldier(ScriptManager manager, TPSA_PlayerController player, float x)
	{
		GameObject soldier = Obj("Soldier", null, x);
		soldier.AddComponent<CapsuleCollider>();
		soldier.AddComponent<NavMeshAgent>();
		soldier.AddComponent<Animator>();
		var follow = soldier.AddComponent<FollowPlayer>();
		follow.target = player.transform;
		// The eyes sit 0.5 above the soldier's origin and the health bar 2.5 above it, both as
		// children so they move with it.
		follow.rayOrigin = Obj("Eyes", soldier, 0f, 0.5f).transform;
		soldier.AddComponent<AIAttack>();
		var health = soldier.AddComponent<Health>();
		health.gameManager = manager.gameObject;
		health.healthBar = Obj("HealthBar", soldier, 0f, 2.5f);
		soldier.AddComponent<ApplyDamage>().hController = health;
		return follow;
	}
}
