/*
 * Sends damage to the player or to an enemy, depending on which reference is set; pController is
 * checked first. For the player, it flashes a blood image, passes the damage to the controller and
 * sets the slider to health divided by 100. For an enemy, it marks it attacked, subtracts the
 * damage, shrinks the health bar and calls Dead at zero. OnTriggerEnter builds fixed damage from
 * the opposing side's baton hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ApplyDamage : MonoBehaviour {

    public TPSA_PlayerController pController;
    public Health hController;

    public Slider healthBar;

    private GameObject healthPivot;
    private Image bloodImage;

    private float inititalHealth;

    void Start()
    {
        if (pController)
        {
            // When a player controller is set, this replaces any slider assigned in the inspector.
            healthBar = pController.GetComponent<Health>().
                playerHealthBar.GetComponent<Slider>();
            bloodImage = pController.GetComponent<Health>().
                bloodyScreenObj.GetComponent<Image>();
        }
        else if (hController)
        {
            // The starting health is stored so the bar can show a fraction. For example, 100
            // initial health after a 25 hit gives an x scale of 0.75.
            inititalHealth = hController.health;

            healthPivot = hController.healthBar;
        }
    }

    public void CreateDamage(TPSA_Damage dmg)
    {
        
        if (pController != null)
        {
            ShowBlood();
            pController.ReceiveDamage(dmg);
            healthBar.value = pController.Health / 100f;
        }
        else if (hController != null)
        {
            hController.GetComponent<FollowPlayer>().isAttacked = true;
            // Because of this guard, an enemy already at zero takes no more damage and Dead is not
            // called again.
            if (hController.health > 0)
            {
                hController.health -= dmg.Damage;
                healthPivot.transform.localScale = new Vector3(hController.health / inititalHealth, 1, 1.52f);
                if (hController.health <= 0)
                {
                    hController.Dead();
                }
            } 

        }
    }

    void OnTriggerEnter(Collider other)
    {
        // An enemy baton hurts only while that enemy's FollowPlayer reports startAttack. A player
        // baton deals 100 only while the controller reports IsAttacking.
        if (other.CompareTag("EnemyBaton") && pController && other.transform.root.GetComponent<FollowPlayer>().startAttack)
        {
            TPSA_Damage dmg = new TPSA_Damage();
            dmg.ray = new Ray();
            dmg.Damage = 25;
            dmg.Power = 5;

            CreateDamage(dmg);
        }
        else if (other.CompareTag("PlayerBaton") && hController && other.transform.root.GetComponent<TPSA_PlayerController>().IsAttacking)
        {
            TPSA_Damage dmg = new TPSA_Damage();
            dmg.ray = new Ray();
            dmg.Damage = 100;
            dmg.Power = 5;

            CreateDamage(dmg);
        }
    }

    void ShowBlood()
    {
        ShowBloodyScreen();
    }

    

    void ShowBloodyScreen()
    {
        StartCoroutine(WaitForBloodScreen(1f));
    }

    IEnumerator WaitForBloodScreen(float time)
    {
        // Each hit starts its own coroutine, so with overlapping hits the earliest one to finish
        // hides the image.
        bloodImage.enabled = true;
        yield return new WaitForSeconds(time);    
        bloodImage.enabled = false;
    }
}
