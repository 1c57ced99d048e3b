/*
 * Shows the interact button when a Player or MyPlayer collider enters this trigger, tells its
 * PickUpItems component what to act on, and hides the button again on exit. Nothing is offered
 * once isDoorOpened is set. A non-door always offers the button and also passes lockedDoor if one
 * is assigned. At level 0, a locked door offers the button only when isKey is set; otherwise it
 * shows a message for three seconds. An unlocked door also passes objectToTakeOut. Above level 0,
 * a door always offers the button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InteractScript : MonoBehaviour
{
	public GameObject btnInteract;
	public GameObject objectToInteract;
	public GameObject Gm;
	public GameObject lockedDoor;
	public GameObject desc;
	public GameObject objectToTakeOut;
	public bool isDoor;
	public bool isKey;
	public bool isDoorOpened;
	public bool isDoorLocked = true;
	private void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player") || other.CompareTag ("MyPlayer")) {
			if (!isDoorOpened) {
				if (!isDoor && btnInteract) {
					btnInteract.SetActive (true);
					btnInteract.GetComponent<PickUpItems> ().objectToPick = objectToInteract;
					if (lockedDoor) {
						btnInteract.GetComponent<PickUpItems> ().door = lockedDoor;
					}
					print ("key");
				} else if (isDoor && btnInteract) {
					if (Gm.GetComponent<ScriptManager> ().level.Equals (0)) {
						if (isDoorLocked) {
							if (isKey) {
								print ("key ha");
								btnInteract.SetActive (true);
								btnInteract.GetComponent<PickUpItems> ().objectToPick = objectToInteract;
							} else {
								StartCoroutine (SetDescription ());
							}
						} else {
							btnInteract.SetActive (true);
							btnInteract.GetComponent<PickUpItems> ().objectToPick = objectToInteract;
							if (objectToTakeOut) {
								btnInteract.GetComponent<PickUpItems> ().objectToGetOut = objectToTakeOut;
							}
						}
					} else if (Gm.GetComponent<ScriptManager> ().level > 0) {
						btnInteract.SetActive (true);
						btnInteract.GetComponent<PickUpItems> ().objectToPick = objectToInteract;
					}
				}
			}
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (other.CompareTag ("Player") || other.CompareTag ("MyPlayer")) {
			if (!isDoor && btnInteract) {
				btnInteract.SetActive (false);
			} else if (isDoor && btnInteract) {
				btnInteract.SetActive (false);
			}
		}
	}

	IEnumerator SetDescription ()
	{
		print ("key nahe ha");
		desc.SetActive (true);
		// The message overwrites the first Text found on desc or its children.
		desc.GetComponentInChildren<Text> ().text = "Find a key to unlock this door.";
		yield return new WaitForSeconds (3);
		desc.SetActive (false);
	}
}
