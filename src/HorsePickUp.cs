/*
 * When a Player-tagged collider enters this trigger, it calls TogglePlayerThings(false) on the
 * ScriptManager and activates every object in horseCams.
 */
using UnityEngine;

public class HorsePickUp : MonoBehaviour
{
    public GameObject GM;
    public GameObject[] horseCams;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GM.GetComponent<ScriptManager>().TogglePlayerThings(false);
            ActiveHorseCameras();
        }
    }

    void ActiveHorseCameras()
    {
        foreach (GameObject o in horseCams)
        {
            o.SetActive(true);
        }
    }

}
