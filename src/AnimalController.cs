using UnityEngine;
using SWS;

public class AnimalController : MonoBehaviour {

    public float health = 100f;
    public int patrolPoint = 1;
    public GameObject finalPoint;
    public float walkSpeed;
    public float runSpeed;

    private Animation anim;

    private bool isDead;
    public int counter = 1;

    public bool canPatrol;
    public bool startRun;
    private splineMove spline;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animation>();

        // splineMove sits on the parent, which is also the object Dead destroys.
        spline = GetComponentInParent<splineMove>();

        if (canPatrol)
        {
            spline.enabled = true;
            spline.ChangeSpeed(walkSpeed);
            anim.Play("walk");
        }
	}

    /// <summary>
    /// The first hit switches the animal to running at runSpeed, even if it was patrolling. A hit
    /// at zero health or below still calls Dead, which returns early once the animal is dead.
    /// </summary>
    public void CreateDamage(TPSA_Damage dmg)
    {
        // If health greated than zero
        if (health > 0)
        {
            // Check is already started run
            if (!startRun)
                StartRunningOnAttack();

            // Decrease the health
            health -= dmg.Damage;

            //If health less than zero and not dead yet
            if (health <= 0)
            {
                // Call dead function to perform the animation and 
                // perform the destroy operation
                Dead();
            }
        }
        else
        {
            // Call dead function to perform the animation and 
            // perform the destroy operation
            Dead();
        }
    }

    void StartRunningOnAttack()
    {
        spline.enabled = true;
        spline.ChangeSpeed(runSpeed);
        anim.Play("run");
        startRun = true;
    }

    private void Dead()
    {
        if (isDead)
            return;

        // finalPoint is shown only when counter is above 1.
        if (counter > 1)
        {
            finalPoint.SetActive(true);
        }

        isDead = true;
        anim.Play("death");
        spline.Stop();
        // The 2 second delay lets the death animation play before the parent is removed.
        Destroy(transform.parent.gameObject, 2f);
    }
	

}
