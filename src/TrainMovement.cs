/*
 * Shuttles the object between dest1 and dest2 at 4 units per second. Within 0.6 units of the
 * current destination it waits 10 seconds, then heads for the other one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainMovement : MonoBehaviour
{
    public Transform dest1,dest2;
    Transform currentDes;
    bool move = true;
    float speed = 4;
    // Start is called before the first frame update
    void Start()
    {
        currentDes = dest1;
    }

    // Update is called once per frame
    void Update()
    {
        // Movement is skipped only when both destinations are unset.
        if(!dest1 && !dest2)
        {
            return;
        }
        float distance = Vector3.Distance(transform.position, currentDes.position);
        if(distance < .6f && move)
        {
            StartCoroutine(Stay(10f));
            // Clearing move keeps more Stay coroutines from starting on the frames spent near the
            // stop; Stay sets it back.
            move = false;
        }else if(move)
        {
            transform.position = Vector3.MoveTowards(transform.position, currentDes.position, speed * Time.deltaTime);
        }
    }

    IEnumerator Stay(float time)
    {
        yield return new WaitForSeconds(time);
        move = true;
        currentDes = GetCurrentDestination();
    }

    Transform GetCurrentDestination()
    {
        // At dest1 the next target is dest2; in every other case it is dest1.
        return currentDes == dest1 ? dest2 : dest1;
    }
}
