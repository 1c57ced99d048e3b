/*
 * Runs an enemy's attack each frame against the target it reads from FollowPlayer. Start gets the
 * sibling components, the ScriptManager reached through Health's gameManager, and the target's
 * player controller. It fetches the shooter component only when canShoot is set. Update raises the
 * "shoot" or "sword" Animator bool once when FollowPlayer reports startAttack, and fires only
 * while base layer 0 is in the "shooting" state. It clears both bools once when the attack ends or
 * the player dies. The setAnimations flag stops these Animator calls from repeating every frame.
 */
using UnityEngine;

public class AIAttack : MonoBehaviour {

    public string animName;
    private Transform target;
    private ShootingScript shootingController;
    // Boolean that state if the character still has a target
    private bool playerDie;

    private bool setAnimations;
    private Animator anim;

    [HideInInspector]
    public bool die;

    public bool canShoot;

    private Health healthController;
    private FollowPlayer follow;

    private ScriptManager mgr;
    private TPSA_PlayerController pController;

    void Start()
    {
        anim = GetComponent<Animator>();

        follow = GetComponent<FollowPlayer>();
        healthController = GetComponent<Health>();

        mgr = healthController.gameManager.GetComponent<ScriptManager>();

        // The target is read once here, so FollowPlayer must already hold it, because the next
        // line reads the player controller from it.
        target = follow.target;

        pController = target.GetComponent<TPSA_PlayerController>();

        if (canShoot)
        {
            shootingController = GetComponent<ShootingScript>();
        }
    }

    void SetDamageAmount()
    {
        // Each call adds to the shooter's values, so repeated calls stack. For example, level 7
        // adds 2 damage and 0.5 damageTime, while level 3 adds nothing.
        var level = PlayerPrefs.GetInt("level", 1);
        shootingController.damageAmt += (level >= 5) ? (level - 5) : 0;
        shootingController.damageTime += (level >= 5) ? 0.5f : 0f;
    }


	// Update is called once per frame
	void Update () {
        if (target == null)
            return;

        if (!pController.die)
        {
            if (follow.startAttack)
            {
                // The enemy turns to face the player on every attacking frame, not only when the
                // attack starts.
                transform.LookAt(target);
                if (canShoot)
                {
                    if (!setAnimations)
                    {
                        SetAnimation("shoot", true);
                        setAnimations = true;
                    }

                    // Shots are tied to the Animator actually being in the "shooting" state, so
                    // none fire during the transition after the bool is set.
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("shooting"))
                    {
                        shootingController.DoShooting(target);
                    }                  
                }
                else
                {
                    if (!setAnimations)
                    {
                        SetAnimation("sword", true);
                        setAnimations = true;
                    }
                }
            }
            else if (setAnimations)
            {
                // Both bools are cleared because the code does not record which one was raised.
                SetAnimation("sword", false);
                SetAnimation("shoot", false);
                setAnimations = false;
            }
            
        }
        else
        {
            if (setAnimations)
            {
                SetAnimation("sword", false);
                SetAnimation("shoot", false);
                setAnimations = false;
            }
        }
	}

    void SetAnimation(string animName, bool state)
    {
        print("animation setting");
        anim.SetBool(animName, state);
    }

    bool CheckTarget()
    {
        // A target at exactly minRange still counts as in range.
        if (Vector3.Distance(transform.position, target.position) > follow.minRange)
            return false;

        return true;
    }
}
