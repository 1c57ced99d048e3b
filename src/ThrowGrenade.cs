/*
 * Enemy thrower that faces the player and each frame sets an animator bool named by animName. When
 * the animator reaches the throw_grenade or launch_rocket state, it schedules one projectile 2.1
 * seconds later; reaching idle_crouch rearms it. With animName "throw" it spawns a physics bomb
 * carrying 30 damage; otherwise it copies the weapon object, tags it EnemyMissile and removes it
 * after 3 seconds. ReceiveDamage lowers the Health component, and a dead thrower or dead player
 * turns the animation off.
 */
using System.Collections;
using System.Collections.Generic;
using Welradex.AI;
using UnityEngine;

public class ThrowGrenade : MonoBehaviour
{
    public Transform target, spawnPoint;
    public GameObject weapon,bombIndicator,missileIndicator;
    public float speed = 10f;
    public string animName = string.Empty;
    Animator anim;
    bool canThrow;
    bool isSpeedCalculated;
    GameObject weaponIndicator;

    float startSpeed;
    Health healthController;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        startSpeed = speed;
        healthController = GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        Throw();
    }

    void LookAtTarget()
    {
        transform.LookAt(target);
    }

    void Throw()
    {
        // The target must carry TPSA_PlayerController, since its die flag is read every frame.
        TPSA_PlayerController pController = target.GetComponent<TPSA_PlayerController>();
        if (GetComponent<Health>().die || pController.die)
        {
            UpdateAnimation(false);
            return;
        }
        // While the animator's run bool is set, the attack animation is off and no throw is
        // scheduled.
        if (!anim.GetBool("run"))
        {
            LookAtTarget();
            UpdateAnimation(true);
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("throw_grenade") || anim.GetCurrentAnimatorStateInfo(0).IsName("launch_rocket"))
            {
                // canThrow starts false, so nothing is scheduled until the animator has passed
                // through idle_crouch once. Clearing it after scheduling makes the many frames
                // spent in the throw state produce a single shot.
                if (canThrow)
                {
                    if (animName.Equals("throw"))
                    {
                        StartCoroutine(WaitForGenerateBomb(2.1f));

                    }
                    else
                    {
                        StartCoroutine(WaitForGenerateMissile(2.1f));
                    }
                    canThrow = false;
                }
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle_crouch"))
            {
                canThrow = true;
                // Clearing this lets the next throw recompute speed from the new distance.
                isSpeedCalculated = false;
            }

        }
        else
        {
            UpdateAnimation(false);
        }
    }
    void UpdateAnimation(bool toggle)
    {
        anim.SetBool(animName, toggle);
    }
    void GenerateBomb()
    {
        GameObject g = Instantiate(weapon, spawnPoint.position, Quaternion.identity);
        g.SetActive(true);
        g.GetComponent<Rigidbody>().isKinematic = false;
        g.GetComponent<BoxCollider>().isTrigger = false;
        CalculateSpeedWithDistance();
        // The force acts along the thrower's forward axis, which LookAtTarget points at the
        // target.
        g.GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.forward) * speed);
        TPSA_Damage d = new TPSA_Damage();
        d.hit = new RaycastHit();
        d.collider = null;
        d.ray = new Ray();
        d.Damage = 30;
        d.Power = 1;
        g.GetComponent<TPSA_PhysicsFireObject>().DamageInformation = d;
    }

    void GenerateMissile()
    {
        // The missile copy spawns at the template's own position and rotation, not at spawnPoint.
        GameObject g = Instantiate(weapon, weapon.transform.position, weapon.transform.rotation);
        g.SetActive(true);
        CalculateSpeedWithDistance();
        g.tag = "EnemyMissile";
        Destroy(g,3);
    }
    IEnumerator WaitForGenerateBomb(float time)
    {
        yield return new WaitForSeconds(time);
        GenerateBomb();
    }

    IEnumerator WaitForGenerateMissile(float time)
    {
        yield return new WaitForSeconds(time);
        GenerateMissile();
    }

    void CalculateSpeedWithDistance()
    {
        if (isSpeedCalculated)
            return;
        float distance = Vector3.Distance(transform.position, target.position);
        float speedDevider = 0f;
        // With startSpeed 10: distance 25 gives divider 4 and speed 10 - 2.5 = 7.5; distance 15 or
        // exactly 20 gives divider 2 and speed 5. Distance 30 or more divides by the current
        // speed, so a speed of 10 becomes 10 - 1 = 9.
        if (distance < 30f && distance > 20f)
        {
            speedDevider = 4f;
        }
        else if (distance <= 20f)
        {
            speedDevider = 2;
        }
        else
        {
            speedDevider = speed;
        }
        speed = startSpeed - startSpeed / speedDevider;
        isSpeedCalculated = true;
    }

    public void ReceiveDamage(TPSA_Damage dmg)
    {
        // Health is lowered only while above zero and may go negative on the last hit; nothing
        // here sets die.
        if (healthController.die)
            return;
        if (healthController.health > 0)
        {
            healthController.health -= dmg.Damage;
        }
    }

}
