/*
 * A tree that falls after hitCount hits from colliders tagged PlayerBaton. The last hit enables
 * its TweenRotation. Two seconds later it disables its collider, reveals the log and destroys
 * itself. When counter is above 1, the last hit also activates finalPoint.
 */
using System.Collections;
using System.Collections.Generic;
using LowPolyRaceGame.Core.AchievementManager;
using UnityEngine;

[RequireComponent(typeof(TweenRotation))]
public class TreeCutting : MonoBehaviour
{
    public GameObject log, finalPoint;
    public int counter;
    public int hitCount = 5;

    private void OnTriggerEnter(Collider other)
    {
        // The hitCount > 0 check ignores hits once the tree is falling, so the coroutine starts
        // only once.
        if (other.CompareTag("PlayerBaton") && hitCount > 0)
        {
            hitCount--;
            if (hitCount.Equals(0))
            {
                if (counter > 1)
                {
                    finalPoint.SetActive(true);
                }
                GetComponent<TweenRotation>().enabled = true;
                StartCoroutine(WaitForLogGenerate());
            }
        }
    }
    IEnumerator WaitForLogGenerate()
    {
        yield return new WaitForSeconds(2);
        

        GetComponent<BoxCollider>().enabled = false;
        log.SetActive(true);
        Destroy(gameObject);
    }

}
