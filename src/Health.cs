using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Health of an enemy soldier or of the player. The player's bar and blood image are read by ApplyDamage.
/// </summary>
public class Health : MonoBehaviour
{
    public float health = 100f;
    public bool die;
    public GameObject gameManager;
    public GameObject healthBar;
    public GameObject playerHealthBar, bloodyScreenObj;

    public void Dead()
    {
        // Only the first call counts the kill.
        if (die)
            return;
        die = true;
        Animator anim = GetComponent<Animator>();
        if (anim)
            anim.SetTrigger("die");
        foreach (Behaviour b in new Behaviour[] { GetComponent<FollowPlayer>(), GetComponent<AIAttack>(), GetComponent<NavMeshAgent>() })
        {
            if (b)
                b.enabled = false;
        }
        if (healthBar)
            healthBar.SetActive(false);

        ScriptManager SM = gameManager.GetComponent<ScriptManager>();
        SM.killCount++;
        if (SM.killCount >= SM.totalKillCount)
        {
            SM.LevelComplete();
        }
        // The body is removed 4 s later, as a destroyed vehicle is.
        Destroy(gameObject, 4f);
    }
}
