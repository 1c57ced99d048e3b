/*
 * Offers a takedown when the player enters this trigger while crouched. It shows a shared tackle
 * button and hands its own references to that button's TakeDownAttack, so the last trigger entered
 * decides which police the button acts on. Leaving hides the button unless a takedown has started.
 * TackleAttack here runs the same sequence without moving the player, then destroys this trigger
 * object once the police is dead.
 */
using System.Collections;
using System.Collections.Generic;
using Welradex.AI;
using LowPolyRaceGame.Core;
using UnityEngine;
using UnityEngine.UI;

public class TakeDownTrigger : MonoBehaviour
{
    public GameObject btnTackle, currentObject;
    public Transform player, police;
    public Transform nearPos;
    public bool isTriggered;

    TakeDownAttack takeDown;
    private void Start()
    {
        // Start must run before any trigger event, because OnTriggerEnter writes into takeDown.
        takeDown = btnTackle.GetComponent<TakeDownAttack>();
    }
    private void OnTriggerEnter(Collider other)
    {
        // Only the exact player transform counts, so a collider on a child of the player does not
        // match.
        if(other.transform == player)
        {
            // Crouching is checked only on entry, so a player who walks in upright and crouches
            // inside gets no button until they re-enter.
            if (other.GetComponent<TPSA_PlayerController>().IsCrouched && !isTriggered)
            {
                btnTackle.SetActive(true);
                // A takedown hid the shared button's image: shown again with the button.
                btnTackle.GetComponent<Image>().enabled = true;
                takeDown.player = player;
                takeDown.police = police;
                takeDown.objectToOpen = currentObject;
                takeDown.nearPos = nearPos;
                takeDown.triggerObject = this;
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.transform == player)
        {
            if (!isTriggered)
            {
                btnTackle.SetActive(false);
            }
        }
    }
    public void TackleAttack()
    {
        btnTackle.SetActive(false);
        police.GetComponent<FollowPlayer>().enabled = false;
        // Setting this before the 8-second sequence keeps the enter and exit handlers from
        // changing the button while the takedown plays.
        isTriggered = true;
        police.GetComponent<CapsuleCollider>().isTrigger = true;
        player.LookAt(police);
        player.GetComponent<Animator>().SetTrigger("tackle");
        police.GetComponent<Animator>().SetTrigger("tackled");
        StartCoroutine(WaitForKilled());
    }
    IEnumerator WaitForKilled()
    {
        yield return new WaitForSeconds(5);
        police.GetComponent<Health>().health = 0;
        police.GetComponent<Health>().Dead();
        yield return new WaitForSeconds(3);
        Destroy(gameObject);

    }
}
