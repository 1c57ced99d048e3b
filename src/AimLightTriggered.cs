/*
 * Sets isTriggered when a collider whose root is tagged Player enters, then blocks new triggers
 * for four seconds until the coroutine restores canTrigger. The object named "Player Remy" is
 * skipped without starting the cooldown, and isTriggered is never cleared here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AimLightTriggered : MonoBehaviour {

    [HideInInspector]
    public bool isTriggered;
    private bool canTrigger = true;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.CompareTag("Player") && canTrigger)
        {
            print("han laga");
            if (other.transform.gameObject.name.Equals("Player Remy"))
                return;
            isTriggered = true;
            canTrigger = false;
            StartCoroutine(WaitForTriggerAgain(4f));
        }
    }

    IEnumerator WaitForTriggerAgain(float time)
    {
        yield return new WaitForSeconds(time);
        canTrigger = true;
    }
}
