/*
 * Chases the target with a NavMeshAgent while its distance is between playerRange and maxRange,
 * stops the agent inside playerRange, and sets the Animator "run" bool to match. The agent halts
 * while the Animator is in "reload" or "crouch". Beyond maxRange nothing is changed, so the last
 * order stays in effect.
 */
using UnityEngine;
using UnityEngine.AI;

public class ArmedEnemyShootingPoint : MonoBehaviour {

    public Transform target;
    NavMeshAgent agent;
    Animator anim;

    public float playerRange = 4f;
    public float maxRange = 15f;

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () {
        if (agent == null || agent.enabled == false)
                return;

        if (target != null)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("reload") || anim.GetCurrentAnimatorStateInfo(0).IsName("crouch"))
            {
                agent.Stop();

                return;
            }

            agent = GetComponent<NavMeshAgent>();

            float dist = Vector3.Distance(target.position, transform.position);

            // With the defaults of 4 and 15, the enemy chases at 10 units, stops at 3, and keeps
            // its previous state at 20.
            if (dist > playerRange && dist < maxRange)
            {
                agent.SetDestination(target.position);
                agent.Resume();
                GetComponent<Animator>().SetBool("run", true);
            }
            else if (dist <= playerRange)
            {
                agent.Stop();
                GetComponent<Animator>().SetBool("run", false);
            }
        }
	}

    float GetRandomeRange()
    {
        return playerRange;
    }
}
