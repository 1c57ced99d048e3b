/*
 * Activates Vehicle time seconds after Start, counted in scaled game time.
 */
using System.Collections;
using UnityEngine;

public class VehicleActivation : MonoBehaviour
{
    public GameObject Vehicle;
    public float time;

    void Start()
    {
        StartCoroutine(WaitForEntrance(time));
    }

    IEnumerator WaitForEntrance(float time)
    {
        yield return new WaitForSeconds(time);
        Vehicle.SetActive(true);
    }
}
