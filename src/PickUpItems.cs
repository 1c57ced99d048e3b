using UnityEngine;

/// <summary>
/// On the interact button: InteractScript hands it what is in reach, the door a key opens and what a
/// door lets out.
/// </summary>
public class PickUpItems : MonoBehaviour
{
    public GameObject objectToPick, door, objectToGetOut;

    public void PickUp()
    {
        objectToPick.SetActive(false);
        if (door)
        {
            door.GetComponent<InteractScript>().isKey = true;
        }
        if (objectToGetOut)
        {
            objectToGetOut.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    // The button is hidden on a press and on leaving a zone: cleared then, so the next zone's values
    // don't mix with these.
    void OnDisable()
    {
        door = null;
        objectToGetOut = null;
    }
}
