/*
 * Chases player with the NavMeshAgent while farther away than minRange and halts the agent
 * otherwise, switching the run animation bool to match.
 */
using UnityEngine;
using UnityEngine.AI;

public class OtherApeFollow : MonoBehaviour {
    public Transform player;
    NavMeshAgent agent;
    Animator anim;
    public float minRange = 2.0f;
    bool setAnim = true;

	void Start () {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }
	
	void Update () {
        float distance = Vector3.Distance(transform.position, player.position);
        if (distance > minRange)
        {
            Follow();
        }
        else
        {
            Stop();
        }
    }

    void Follow() {
        agent.SetDestination(player.position);
        agent.Resume();
        if(setAnim)
            SetAnim(true);
    }

    void Stop()
    {
        agent.Stop();
        if(!setAnim)
            SetAnim(false);
    }

    void SetAnim(bool state) {
        anim.SetBool("run", state);
        // setAnim holds the opposite of the last state sent, so run is only written when it
        // actually changes, not every frame.
        setAnim = !state;
    }
}
