/*
 * Runs a tackle takedown from a UI button. TakeDownTrigger fills in player, police, nearPos,
 * objectToOpen and triggerObject before showing the button, so TackleAttack relies on that having
 * happened. It hides the button image, stops the police following, snaps the player to nearPos
 * facing the police and plays both animations. After 5 seconds it kills the police; 3 seconds
 * later it activates objectToOpen and destroys the trigger.
 */
using System.Collections;
using System.Collections.Generic;
using Welradex.AI;
using LowPolyRaceGame.Core;
using UnityEngine;
using UnityEngine.UI;

public class TakeDownAttack : MonoBehaviour
{
    public GameObject objectToOpen;
    public Transform player, police;
    public Transform nearPos;
    public TakeDownTrigger triggerObject;
    public void TackleAttack()
    {
        
        GetComponent<Image>().enabled = false;
        police.GetComponent<FollowPlayer>().enabled = false;
        // Marking the trigger stops its OnTriggerExit from hiding the button and stops
        // OnTriggerEnter from offering the takedown again.
        triggerObject.isTriggered = true;
        police.GetComponent<CapsuleCollider>().isTrigger = true;
        player.position = nearPos.position;
        player.LookAt(police);
        player.GetComponent<Animator>().SetTrigger("tackle");
        police.GetComponent<Animator>().SetTrigger("tackled");
        print("han");
        StartCoroutine(WaitForKilled());
    }
    IEnumerator WaitForKilled()
    {
        yield return new WaitForSeconds(5);
        print("called");
        police.GetComponent<Health>().health = 0;
        police.GetComponent<Health>().Dead();
        yield return new WaitForSeconds(3);
        objectToOpen.SetActive(true);
        Destroy(triggerObject.gameObject);

    }
}
