// The host's part of one game scene, as Unity would do it: builds the objects that the scene holds
// from the game's own classes, runs frames with PlayerLoop.Run, plays the player's moves and prints
// what the game's code did.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Creates an active object. The parent is set before the local position, so the offset is
    /// measured from the parent; with a null parent it is simply the world position.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = localPosition;
        return g;
    }

    static GameObject Baton(string tag, Transform owner)
    {
        // The baton sits 0.8 units along its owner's local x, and its name doubles as its tag.
        GameObject baton = Make(tag, owner, new Vector3(0.8f, 0f, 0f));
        baton.tag = tag;
        BoxCollider box = baton.AddComponent<BoxCollider>();
        // A trigger box only reports overlaps, without blocking. The steps below move the baton
        // onto a body to make an overlap.
        box.isTrigger = true;
        box.size = Vector3.one * 0.2f;
        return baton;
    }

    // Runs the frames of one step, then prints the game's own log of that step, each line once with its count.
    static void Step(string title, float seconds, Action eachFrame = null)
    {
        // The real writer is kept so that the game's output during the frames can be captured, and
        // the step's report printed once the frames are done.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // Each frame is a fixed 0.02 s, so 3 s gives Round(150) = 150 frames and 0.02 s gives one
        // frame.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            // The per-frame action runs before the frame, so the game sees the moved position in
            // that same frame.
            eachFrame?.Invoke();
            PlayerLoop.Run(0.02f);
        }
        Console.SetOut(console);
        Console.WriteLine(title);
        // GroupBy keeps each distinct line once, in order of first appearance. TrimEnd merges
        // lines that differ only by a trailing carriage return. A line printed 150 times is shown
        // once with " (x150)".
        foreach (var line in log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).GroupBy(l => l.TrimEnd()))
        {
            Console.WriteLine("    game: " + line.Key + (line.Count() > 1 ? " (x" + line.Count() + ")" : ""));
        }
    }

    static void Main()
    {
        // The level chosen on the level select screen.
        PlayerPrefs.SetInt("level", 1);

        // The manager's object stays inactive while it is filled in, because AddComponent wakes a
        // MonoBehaviour only on an object that is active in the hierarchy.
        var gm = new GameObject("GameManager");
        gm.SetActive(false);
        gm.AddComponent<AudioSource>();
        ScriptManager manager = gm.AddComponent<ScriptManager>();
        manager.gameUIContainer = Make("HUD", null, Vector3.zero);
        // The HUD and both panels start hidden; ScriptManager shows a panel when the level is won
        // or lost.
        manager.gameUIContainer.SetActive(false);
        manager.levelCompletePanel = Make("LevelComplete", null, Vector3.zero);
        manager.levelCompletePanel.SetActive(false);
        manager.levelFailedPanel = Make("LevelFailed", null, Vector3.zero);
        manager.levelFailedPanel.SetActive(false);
        // Level roots stay inactive until StartLevel activates levels[level]. The saved level 1
        // gives index 0, which is this root.
        GameObject level1 = Make("Level 1", null, Vector3.zero);
        level1.SetActive(false);
        manager.levels = new[] { level1 };
        // One kill ends the level, since Health.Dead calls LevelComplete once killCount reaches
        // totalKillCount.
        manager.totalKillCount = 1;

        GameObject objectives = Make("Objectives", null, Vector3.zero);
        ButtonControls buttons = objectives.AddComponent<ButtonControls>();
        buttons.objectiveContainer = objectives;
        buttons.gameUIContainer = manager.gameUIContainer;
        buttons.GM = gm;
        buttons.objectiveText = Make("ObjectiveText", objectives.transform, Vector3.zero).AddComponent<Text>();

        // The player starts 30 units along x from the soldier, which stands at the origin.
        GameObject player = Make("Player", null, new Vector3(30f, 0f, 0f));
        player.tag = "Player";
        player.AddComponent<CapsuleCollider>();
        TPSA_PlayerController controller = player.AddComponent<TPSA_PlayerController>();
        Health playerHealth = player.AddComponent<Health>();
        playerHealth.playerHealthBar = Make("PlayerHealthBar", null, Vector3.zero);
        Slider bar = playerHealth.playerHealthBar.AddComponent<Slider>();
        // The bar starts full and the blood image hidden, so the printouts after the hit show any
        // change.
        bar.value = 1f;
        playerHealth.bloodyScreenObj = Make("BloodyScreen", null, Vector3.zero);
        Image blood = playerHealth.bloodyScreenObj.AddComponent<Image>();
        blood.enabled = false;
        player.AddComponent<ApplyDamage>().pController = controller;
        GameObject playerBaton = Baton("PlayerBaton", player.transform);

        // The waypoints, 8 units apart on x, hang under the inactive level root, so they only
        // become active in the hierarchy together with it.
        GameObject waypoints = Make("Waypoints", level1.transform, Vector3.zero);
        Make("Waypoint A", waypoints.transform, new Vector3(-4f, 0f, 0f));
        Make("Waypoint B", waypoints.transform, new Vector3(4f, 0f, 0f));
        // The soldier is a root object, not a child of the level, so it is active from the start.
        GameObject soldier = Make("Soldier", null, Vector3.zero);
        soldier.AddComponent<CapsuleCollider>();
        soldier.AddComponent<NavMeshAgent>();
        Animator anim = soldier.AddComponent<Animator>();
        FollowPlayer follow = soldier.AddComponent<FollowPlayer>();
        follow.target = player.transform;
        follow.rayOrigin = Make("Eyes", soldier.transform, new Vector3(0f, 0.5f, 0f)).transform;
        follow.wayPointsMainObject = waypoints.transform;
        soldier.AddComponent<AIAttack>();
        Health soldierHealth = soldier.AddComponent<Health>();
        // Dead looks up ScriptManager on this object to count the kill.
        soldierHealth.gameManager = gm;
        soldierHealth.healthBar = Make("HealthBar", soldier.transform, new Vector3(0f, 2.5f, 0f));
        soldier.AddComponent<ApplyDamage>().hController = soldierHealth;
        GameObject soldierBaton = Baton("EnemyBaton", soldier.transform);

        // Reads live state on each call; an animator parameter that was never set reads false.
        Func<string> soldierState = () => "soldier at " + soldier.transform.position + (follow.canPatrol ? ", patrolling" : "")
            + (anim.GetBool("walk") ? ", walk" : "") + (anim.GetBool("run") ? ", run" : "")
            + (follow.startAttack ? ", attacking" : "") + (anim.GetBool("sword") ? ", sword" : "");

        Step("Level starts, time frozen behind the objective screen.", 0.02f);
        Console.WriteLine("  objective: " + buttons.objectiveText.text + " (timeScale " + Time.timeScale + ")");

        // Called outside Step, so anything it prints goes straight to the console rather than into
        // a step's grouped log.
        buttons.OkPressed();
        Console.WriteLine("OK pressed: HUD " + manager.gameUIContainer.activeSelf + ", level 1 objects " + level1.activeSelf + ", timeScale " + Time.timeScale);

        Step("3 s pass.", 3f);
        Console.WriteLine("  " + soldierState());

        Step("The player walks 18 units toward the soldier in 3 s, into its view.", 3f,
            () => player.transform.position = player.transform.position - new Vector3(0.12f, 0f, 0f));
        Console.WriteLine("  " + soldierState());

        Step("The soldier closes in for 2 s.", 2f);
        Console.WriteLine("  " + soldierState() + ", " + Vector3.Distance(soldier.transform.position, player.transform.position).ToString("0.0") + " from the player");

        // Placing the enemy baton at the player's position makes its trigger box overlap the
        // player's capsule during the next frame.
        soldierBaton.transform.position = player.transform.position;
        Step("The soldier's baton swings onto the player.", 0.02f);
        Console.WriteLine("  player health " + controller.Health + ", health bar " + bar.value + ", blood on screen " + blood.enabled);
        // Putting the baton back at its rest offset ends the overlap.
        soldierBaton.transform.localPosition = new Vector3(0.8f, 0f, 0f);
        Step("The baton swings back; 1 s passes.", 1f);
        Console.WriteLine("  blood on screen " + blood.enabled);

        // The attack flag is set before the hit frame, so the controller reads as attacking while
        // the baton overlaps the soldier.
        controller.IsAttacking = true;
        playerBaton.transform.position = soldier.transform.position;
        Step("The player attacks: the player's baton hits the soldier.", 0.02f);
        Console.WriteLine("  soldier health " + soldierHealth.health + ", dead " + soldierHealth.die + ", \"die\" trigger " + anim.GetBool("die")
            + ", kills " + manager.killCount + " of " + manager.totalKillCount);
        // With level index 0, the saved count becomes Max(1, 0 + 2) = 2 when nothing was saved
        // before.
        Console.WriteLine("  level complete panel " + manager.levelCompletePanel.activeSelf + ", HUD " + manager.gameUIContainer.activeSelf
            + ", saved UnlockedLevels " + PlayerPrefs.GetInt("UnlockedLevels", 1));

        Step("4 s pass.", 4f);
        // A destroyed object compares equal to null through Object's == overload, so this prints
        // true once the delayed Destroy from Dead has run.
        Console.WriteLine("  soldier body removed: " + (soldier == null));
    }
}
